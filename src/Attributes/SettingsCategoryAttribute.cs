using System;

namespace Game.Attributes
{
    /// <summary>
    /// Names the category of a settings class; SettingsManager finds the categories by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SettingsCategoryAttribute : Attribute
    {
        public string Category { get; private set; }

        public SettingsCategoryAttribute(string category)
        {
            Category = category;
        }
    }
}
