using System;
using UnityEngine;

namespace Game.Attributes
{
    /// <summary>
    /// Marks a field that holds the ID of a settings entry of the given type (editor metadata).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingsIDAttribute : PropertyAttribute
    {
        public SettingsIDAttribute(Type settingsType)
        {
        }
    }
}
