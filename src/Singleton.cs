using UnityEngine;

/// <summary>
/// Base of the game's components. Inst is the live instance of T, an inactive one too; where there
/// is none, a new object with T is made and kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T inst;

    public static T Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<T>(true);
            }

            if (inst == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                inst = obj.AddComponent<T>();
            }

            return inst;
        }
    }
}
