/*
 * Spreads object destruction over several frames. The static AddToDestroyQueue deactivates an
 * object at once and queues it. DissectAndDestroy queues a parent, and a coroutine later feeds
 * that parent's whole hierarchy into the same queue a few objects per frame. Both queues are
 * static, so any caller can reach the component running in the scene. Each Update destroys up to
 * four queued objects; after the queue has emptied, it runs a garbage collection and unloads
 * unused assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedDestroy : MonoBehaviour
{
    public int numberOfObjectsInTheQueue;

    public int queueCount { get { return destroyQueue.Count; } }
    private static Queue<GameObject> destroyQueue = new Queue<GameObject>();
    private static Queue<Transform> parentQueue = new Queue<Transform>();
    private static int INITIALIZATION_LOOP_MAX = 30;

    private bool needUnload;
    readonly int objectsToDestroyPerFrame = 4;

    public static void AddToDestroyQueue(GameObject theObject)
    {
        if (theObject == null) return;
        theObject.SetActive(false);
        destroyQueue.Enqueue(theObject);
    }
    void Update()
    {
        DestroySomeQueuedObjects();

        // needUnload records that the queue held objects. The unload coroutine starts only on the
        // first frame the sampled count is back at zero, so a burst of destroys triggers one
        // unload.
        if (!needUnload && numberOfObjectsInTheQueue > 0)
        {
            needUnload = true;
        }
        else if (needUnload && numberOfObjectsInTheQueue == 0)
        {
            needUnload = false;
            StartCoroutine(UnloadUnusedAssets());
        }
    }
    IEnumerator UnloadUnusedAssets()
    {
        // Skips a frame so Unity's deferred Destroy calls have taken effect before collecting.
        yield return null;
        System.GC.Collect();
        yield return new WaitForSeconds(1);
        AsyncOperation unLoadAsset = Resources.UnloadUnusedAssets();
        yield return unLoadAsset;
        System.GC.Collect();
    }

    private void DestroySomeQueuedObjects()
    {
        for (int i = 0; i < objectsToDestroyPerFrame; i++)
        {
            // The count is sampled before each dequeue. With one object left, it reads 1 on that
            // frame and 0 on the next, so the unload starts a frame later.
            numberOfObjectsInTheQueue = destroyQueue.Count;
            if (numberOfObjectsInTheQueue > 0)
            {
                Destroy(destroyQueue.Dequeue());
            }
        }
        while (parentQueue.Count > 0)
        {
            StartCoroutine(DissectingDelayed(parentQueue.Dequeue().transform));
        }
    }

    private IEnumerator DissectingDelayed(Transform parentTr)
    {
        Transform[] allTrs = parentTr.GetComponentsInChildren<Transform>();
        parentTr.gameObject.SetActive(false);
        int count = 0;

        // GetComponentsInChildren lists the parent first, so walking backwards queues descendants
        // ahead of their parent.
        for (int i = allTrs.Length - 1; i >= 0; i--)
        {
            if (allTrs[i].gameObject != null)
            {
                AddToDestroyQueue(allTrs[i].gameObject);
            }
            count++;
            // count passes 4 on the fifth object, so about five objects are queued per frame.
            if (count > objectsToDestroyPerFrame)
            {
                count = 0;
                yield return null;
            }
        }
    }

    public static void DissectAndDestroy(Transform parentTr)
    {
        if (parentTr == null) return;
        parentQueue.Enqueue(parentTr);
    }

}
