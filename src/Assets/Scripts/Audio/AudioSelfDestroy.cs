using UnityEngine;

public class AudioSelfDestroy : MonoBehaviour
{
    public float time;
    AudioSource aSource;
    void Start()
    {
        aSource = GetComponent<AudioSource>();
    }
    private void OnEnable()
    {
        Invoke("DestroyPooledObj", time);
    }
    public void DestroyPooledObj()
    {
        transform.parent = GameobjectPooler.current.transform;
        gameObject.SetActive(false);
        if (!GameobjectPooler.current.queueAudioSources.Contains(gameObject))
            GameobjectPooler.current.queueAudioSources.Enqueue(gameObject);
    }
}
