using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating texts: a score text and a notice text, each a TextScore that hides itself after 1 s.
/// </summary>
public class PoolText : MonoBehaviour
{
    public static PoolText instance;
    public Transform textPrefab;
    public Transform notiPrefab;

    List<Transform> texts = new List<Transform>();

    void Awake()
    {
        instance = this;
    }

    public void SpawnText(Vector3 position, string text, Color color)
    {
        MyPool.Spawn(texts, textPrefab, position, Quaternion.identity).GetComponent<TextScore>().Init(text, color);
    }

    public void SpawnTextNoti(Vector3 position, string text, Color color)
    {
        MyPool.Spawn(texts, notiPrefab, position, Quaternion.identity).GetComponent<TextScore>().Init(text, color);
    }
}
