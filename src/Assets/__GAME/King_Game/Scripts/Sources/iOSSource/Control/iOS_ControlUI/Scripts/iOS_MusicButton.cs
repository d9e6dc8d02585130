/*
 * Swaps between two icon objects to match ListenerManager.musicPause. musicOnGO is shown while
 * music is paused and musicOffGO otherwise. TogMusic flips the flag, and the icons follow on the
 * next Update.
 */
using UnityEngine;

public class iOS_MusicButton : MonoBehaviour
{
    [SerializeField]
    GameObject musicOnGO;
    [SerializeField]
    GameObject musicOffGO;

    void Update()
    {
        if (ListenerManager.musicPause)
        {
            musicOnGO.SetActive(true);
            musicOffGO.SetActive(false);
        }
        else
        {
            musicOnGO.SetActive(false);
            musicOffGO.SetActive(true);
        }
    }
    public void TogMusic()
    {
        if (ListenerManager.musicPause)
        {
            ListenerManager.musicPause = false;
        }
        else
        {
            ListenerManager.musicPause =true;
        }
    }
}
