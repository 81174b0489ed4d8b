// NGUI replacement: only what the game's scripts call, written from those calls. Nothing is drawn:
// labels and sprites hold what is set, and tweeners run in frame time.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text { get; set; } = string.Empty;
}

public class UISprite : MonoBehaviour
{
    public string spriteName { get; set; } = string.Empty;
    public float fillAmount { get; set; } = 1f;

    /// <summary>No atlas here: nothing to resize.</summary>
    public void MakePixelPerfect()
    {
    }
}

public class UICamera : MonoBehaviour
{
}

public class ActiveAnimation : MonoBehaviour
{
}

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, at local zero.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }
}

/// <summary>Texts by key from the `key = value` file Resources/Localization.</summary>
public class Localization
{
    private static Localization _instance;
    private Dictionary<string, string> _texts = new Dictionary<string, string>();

    public static Localization instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Localization();
                TextAsset asset = Resources.Load("Localization") as TextAsset;
                foreach (string line in asset.text.Split('\n'))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        _instance._texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
                }
            }
            return _instance;
        }
    }

    /// <summary>The text of key, or the key itself when the file has none.</summary>
    public string Get(string key)
    {
        string value;
        return _texts.TryGetValue(key, out value) ? value : key;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn
    }

    public Method method = Method.Linear;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    private float _factor;
    private int _direction = 1;

    /// <summary>Plays forward or backward from where it stands.</summary>
    public void Play(bool forward)
    {
        _direction = forward ? 1 : -1;
        enabled = true;
    }

    /// <summary>Starts over from the end that the direction begins at.</summary>
    public void Reset()
    {
        _factor = _direction > 0 ? 0f : 1f;
    }

    void Update()
    {
        _factor += _direction * (duration > 0f ? Time.deltaTime / duration : 1f);
        bool finished = _direction > 0 ? _factor >= 1f : _factor <= 0f;
        _factor = Mathf.Clamp01(_factor);
        float value = method == Method.EaseIn ? 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - _factor)) : _factor;
        OnUpdate(value, finished);
        if (finished)
        {
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished);
        }
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

/// <summary>Plays its target's animation when clicked.</summary>
public class UIButtonPlayAnimation : MonoBehaviour
{
    public Animation target;

    void OnClick()
    {
        Play(true);
    }

    public virtual void Play(bool forward)
    {
        if (target != null)
        {
            target.Rewind();
            target.Play();
        }
    }
}
