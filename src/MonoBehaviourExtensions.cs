/*
 * Component helpers: a child lookup filtered by name, and tag checks for "Player" and "Enemy" that
 * return false for a null component.
 */
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static T GetComponentInChildren<T>(this Component component, string name, bool includeInactive = false) where T : Component
    {
        if (component == null) return null;

        // Unity's search includes the component's own object, and the first exact name match wins.
        var foundChildren = component.GetComponentsInChildren<T>(includeInactive);
        foreach (var child in foundChildren)
        {
            if (child.name == name) return child;
        }

        return null;
    }

    public static bool IsPlayer(this Component component)
    {
        if (component == null) return false;
        return component.CompareTag("Player");
    }

    public static bool IsEnemy(this Component component)
    {
        if (component == null) return false;
        return component.CompareTag("Enemy");
    }
}
