using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// The component of that type on the object, or a new one when it has none.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
