/*
 * Binds the audio settings window to the stored sound flag and volume level, and steps the volume
 * within 0 to 10, applying it and saving after each step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{   
    /// <summary>
    /// Audio settings window; its values come from Settings.Data.
    /// </summary>
    public class UIAudio : UIWindow
    {
        public Text Description;
        public Text SoundName;
        public Toggle SoundToggle;
        public Text VolumeName;
        public Text VolumeValue;


        // ---------------

        // SETTING VALUES

        internal override void RefreshAlways()
        {
            SoundToggle.isOn = Settings.Data.Sound;
            // Shows the volume as its raw step number, with no unit.
            VolumeValue.text = Settings.Data.Volume.ToString();
        }


        // ----------------

        // SETTING USER INTERFACE LANGUAGE

        internal override void RefreshLanguage()
        {
            Description.text = Language.System.Audio;
            SoundName.text = Language.System.Sound;
            VolumeName.text = Language.System.Volume;
        }


        // ------------

        // VOLUME

        public void AddVolume()
        {
            // The volume is capped at 10; at the cap the label is still rewritten and the volume
            // applied and saved again.
            if (Settings.Data.Volume < 10)
            {
                Settings.Data.Volume++;
            }
            
            // Updates only this label instead of calling RefreshAlways.
            VolumeValue.text = Settings.Data.Volume.ToString();

            // Applies the new volume before saving it.
            Settings.SetVolume();
            Settings.Save();
        }
        public void RemoveVolume()
        {
            // The volume is floored at 0.
            if (Settings.Data.Volume > 0)
            {
                Settings.Data.Volume--;
            }
            
            VolumeValue.text = Settings.Data.Volume.ToString();

            Settings.SetVolume();
            Settings.Save();
        }
    }
}
