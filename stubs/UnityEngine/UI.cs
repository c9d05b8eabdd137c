// Stand-in for the Unity engine (not Unity's code): UI components, pointer events, UnityEvent and web requests.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    // 真实的 HTTP GET，在后台线程完成
    public class UnityWebRequest
    {
        string url;
        public bool isNetworkError, isHttpError;
        public DownloadHandler downloadHandler;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Task.Run(() =>
            {
                try
                {
                    using (var client = new WebClient { Proxy = null })
                        downloadHandler = new DownloadHandler { text = client.DownloadString(url) };
                }
                catch (WebException e) when (e.Response is HttpWebResponse)
                {
                    isHttpError = true;
                }
                catch (Exception)
                {
                    isNetworkError = true;
                }
                operation.done = true;
            });
            return operation;
        }
    }
}
