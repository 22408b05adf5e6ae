using System.Configuration;

namespace DisplayStudio2017.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
            // Mono's settings provider writes a value that was never set as empty text on Save,
            // so each value is set again just before saving and keeps what it held.
            SettingsSaving += (sender, e) =>
            {
                foreach (SettingsPropertyValue value in PropertyValues)
                    value.PropertyValue = value.PropertyValue;
            };
        }
    }
}
