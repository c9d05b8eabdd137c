using System.Collections.Generic;
using UnityEngine;

public class GameobjectPooler : MonoBehaviour
{
    public static GameobjectPooler current;

    // 未使用的音效对象
    public Queue<GameObject> queueAudioSources = new Queue<GameObject> ();

    private void Awake ()
    {
        current = this;
    }

    // 取出一个未激活的音效对象，队列为空时新建一个
    public GameObject GetQueuedAudioSource ()
    {
        if (queueAudioSources.Count > 0)
            return queueAudioSources.Dequeue ();

        GameObject audioInstance = new GameObject ("AudioSource");
        audioInstance.SetActive (false);
        audioInstance.AddComponent<AudioSource> ();
        audioInstance.AddComponent<AudioSelfDestroy> ();
        audioInstance.transform.SetParent (transform);
        return audioInstance;
    }
}
