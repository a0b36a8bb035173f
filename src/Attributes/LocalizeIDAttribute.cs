using System;
using UnityEngine;

namespace Game.Attributes
{
    /// <summary>
    /// Marks a field that holds a text ID of the language table (editor metadata).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizeIDAttribute : PropertyAttribute
    {
    }
}
