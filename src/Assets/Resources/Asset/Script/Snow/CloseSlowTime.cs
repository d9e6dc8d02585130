/*
 * Slows global time while the two players are within 5 units of each other on x. It eases
 * Time.timeScale down toward 0.6, and back up toward 1 once they separate.
 */
using UnityEngine;

public class CloseSlowTime : MonoBehaviour {

    readonly int playerA = 0;
    readonly int playerB = 1;
    Transform[] playerTr = new Transform[2];

	void Start () {
        this.playerTr[playerA] = Utility.GetATr();
        this.playerTr[playerB] = Utility.GetBTr();
	}

	void Update () {
        Debug.Log(Mathf.Abs(playerTr[playerA].position.x - playerTr[playerB].position.x));
        if (Mathf.Abs(playerTr[playerA].position.x - playerTr[playerB].position.x) < 5)
        {
            if (Time.timeScale > 0.6f) {
                // Time.deltaTime is itself scaled, so the change slows as timeScale drops. Because
                // of the check-then-step order, the value can step slightly past 0.6 or 1.
                Time.timeScale -= Time.deltaTime/3f;
            }
        }
        else {
            if (Time.timeScale < 1) {
                Time.timeScale += Time.deltaTime / 3f;
            }
        }
	}
}
