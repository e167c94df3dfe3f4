/*
 * Lets the player rebind eleven keyboard actions. StartInput runs a coroutine that polls every
 * frame for the first held non-joystick key. The key is then moved to the chosen action: any other
 * action that already used it is cleared first, and the settings are saved. Element index i in
 * Elements always matches the same action in RefreshAlways, RefreshLanguage, Set and Change, so
 * those lists must stay in the same order.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace Politics
{
    /// <summary>
    /// Rebinding window; only one capture runs at a time, tracked by RInput.
    /// </summary>
    public class UIControls : UIWindow
    {
        public Text Description;

        /// <summary>
        /// The row currently waiting for a key, or null when nothing is being captured.
        /// </summary>
        public UIControlsElement SelectedElement;
        public UIControlsElement[] Elements;
        /// <summary>
        /// Handle of the running capture coroutine, kept so it can be stopped.
        /// </summary>
        private IEnumerator RInput;


        // ---------------------------

        // SETTING VALUES

        internal override void RefreshAlways()
        {
            // REPLACING TEXT
            Elements[0].Key.text = Filter(Settings.Data.Keyboard.Party.GetName);
            // Index order: Party, Nation, World, Calendar, Choice1 to Choice3, Alert, Close,
            // Pause, Turn.
            Elements[1].Key.text = Filter(Settings.Data.Keyboard.Nation.GetName);
            Elements[2].Key.text = Filter(Settings.Data.Keyboard.World.GetName);
            Elements[3].Key.text = Filter(Settings.Data.Keyboard.Calendar.GetName);
            Elements[4].Key.text = Filter(Settings.Data.Keyboard.Choice1.GetName);
            Elements[5].Key.text = Filter(Settings.Data.Keyboard.Choice2.GetName);
            Elements[6].Key.text = Filter(Settings.Data.Keyboard.Choice3.GetName);
            Elements[7].Key.text = Filter(Settings.Data.Keyboard.Alert.GetName);
            Elements[8].Key.text = Filter(Settings.Data.Keyboard.Close.GetName);
            Elements[9].Key.text = Filter(Settings.Data.Keyboard.Pause.GetName);
            Elements[10].Key.text = Filter(Settings.Data.Keyboard.Turn.GetName);
        }


        // ----------------

        // SETTINGS LANGUAGE

        internal override void RefreshLanguage()
        {
            // SETTING ELEMENTS TEXT
            Description.text = Language.System.Controls;
            // The names follow the same index order as the key labels in RefreshAlways.
            Elements[0].Name.text = Language.System.Party;
            Elements[1].Name.text = Language.System.Nation;
            Elements[2].Name.text = Language.System.World;
            Elements[3].Name.text = Language.System.Calendar;
            // The three choice rows share one string plus a number.
            Elements[4].Name.text = Language.System.Choice + " 1";
            Elements[5].Name.text = Language.System.Choice + " 2";
            Elements[6].Name.text = Language.System.Choice + " 3";
            Elements[7].Name.text = Language.System.Alerts;
            Elements[8].Name.text = Language.System.Close;
            Elements[9].Name.text = Language.System.Pause;
            Elements[10].Name.text = Language.System.Turn;
        }
        
        
        // ------------------

        // INPUT

        public void StartInput(int index)
        {
            // Stops a capture already in progress first, so an earlier row turns white again and
            // only one coroutine runs.
            if (RInput != null)
            {
                StopInput();
            }

            // Stores the coroutine before starting it, so StopInput can stop it later.
            StartCoroutine(RInput = Insert(index));
        }

        public void StopInput()
        {
            // Does nothing when no capture is running.
            if (RInput != null)
            {
                StopCoroutine(RInput);

                // Clears the green highlight set by Insert before the row is released.
                SelectedElement.Icon.color = Color.white;
                SelectedElement = null;
                RInput = null;
            }
        }
            /// <summary>
            /// Coroutine that waits for a key press and binds it to the action at index.
            /// </summary>
            internal IEnumerator Insert(int index)
            {
                // FIND ASSIGNED ELEMENT
                SelectedElement = Elements[index];

                // SETTING COLORS OF ELEMENT
                SelectedElement.Icon.color = Color.green;

                // Polls each frame until a key is found; StopInput or StartInput can end the loop
                // from outside.
                while (true)
                {
                    // TRY TO FIND KEY
                    foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
                    {
                        // CHECK INPUT
                        if (Input.GetKey(key) && !key.ToString().Contains("Joystick"))
                        {
                            // Waits on _Routine.Wait01 before applying the key.
                            yield return _Routine.Wait01;

                            // CHANGE INPUT
                            Change(key);

                            // SETTING INPUT EVENT
                            Set(index, key); 

                            // SAVING SETTINGS
                            Settings.Save();

                            // STOP COROUTINE
                            StopInput();
                            // StopInput has already cleared the state, and yield break ends this
                            // coroutine.
                            yield break;
                        }
                    }
                    // No key was found this frame, so it checks again on the next one.
                    yield return null;
                }
            }
            /// <summary>
            /// Replaces the binding at index with the key; an index outside 0 to 10 changes no
            /// setting but still updates that row's label.
            /// </summary>
            private void Set(int index, KeyCode key)
            {
                // CREATING NEW INPUT EVENT
                Settings._InputData input = new Settings._InputData(key);

                // The cases must follow the same index order as Elements.
                switch (index)
                {
                    case 0:
                    {
                        Settings.Data.Keyboard.Party = input;
                        break;
                    }
                    case 1:
                    {
                        Settings.Data.Keyboard.Nation = input;
                        break;
                    }
                    case 2:
                    {
                        Settings.Data.Keyboard.World = input;
                        break;
                    }
                    case 3:
                    {
                        Settings.Data.Keyboard.Calendar = input;
                        break;
                    }
                    case 4:
                    {
                        Settings.Data.Keyboard.Choice1 = input;
                        break;
                    }
                    case 5:
                    {
                        Settings.Data.Keyboard.Choice2 = input;
                        break;
                    }
                    case 6:
                    {
                        Settings.Data.Keyboard.Choice3 = input;
                        break;
                    }
                    case 7:
                    {
                        Settings.Data.Keyboard.Alert = input;
                        break;
                    }
                    case 8:
                    {
                        Settings.Data.Keyboard.Close = input;
                        break;
                    }
                    case 9:
                    {
                        Settings.Data.Keyboard.Pause = input;
                        break;
                    }
                    case 10:
                    {
                        Settings.Data.Keyboard.Turn = input;
                        break;
                    }
                }

                // REFRESH DATA
                Elements[index].Key.text = Filter(input.GetName);
            }
            /// <summary>
            /// Does the same as the key overload, but the binding is built from an axis name and a
            /// direction.
            /// </summary>
            private void Set(int index, string axis, Settings._InputData.AxisDirection axisDir)
            {
                // CREATING NEW INPUT EVENT
                Settings._InputData input = new Settings._InputData(axis, axisDir);

                // Same index-to-action mapping as the key overload.
                switch (index)
                {
                    case 0:
                    {
                        Settings.Data.Keyboard.Party = input;
                        break;
                    }
                    case 1:
                    {
                        Settings.Data.Keyboard.Nation = input;
                        break;
                    }
                    case 2:
                    {
                        Settings.Data.Keyboard.World = input;
                        break;
                    }
                    case 3:
                    {
                        Settings.Data.Keyboard.Calendar = input;
                        break;
                    }
                    case 4:
                    {
                        Settings.Data.Keyboard.Choice1 = input;
                        break;
                    }
                    case 5:
                    {
                        Settings.Data.Keyboard.Choice2 = input;
                        break;
                    }
                    case 6:
                    {
                        Settings.Data.Keyboard.Choice3 = input;
                        break;
                    }
                    case 7:
                    {
                        Settings.Data.Keyboard.Alert = input;
                        break;
                    }
                    case 8:
                    {
                        Settings.Data.Keyboard.Close = input;
                        break;
                    }
                    case 9:
                    {
                        Settings.Data.Keyboard.Pause = input;
                        break;
                    }
                    case 10:
                    {
                        Settings.Data.Keyboard.Turn = input;
                        break;
                    }
                }

                // REFRESH DATA
                Elements[index].Key.text = Filter(input.GetName);
            }
            /// <summary>
            /// Collects the current keys in Elements order, so a list position is also an element
            /// index.
            /// </summary>
            private void Change(KeyCode key)
            {
                List<KeyCode> keys = new List<KeyCode>()
                {
                    Settings.Data.Keyboard.Party.key,
                    Settings.Data.Keyboard.Nation.key,
                    Settings.Data.Keyboard.World.key,
                    Settings.Data.Keyboard.Calendar.key,
                    Settings.Data.Keyboard.Choice1.key,
                    Settings.Data.Keyboard.Choice2.key,
                    Settings.Data.Keyboard.Choice3.key,
                    Settings.Data.Keyboard.Alert.key,
                    Settings.Data.Keyboard.Close.key,
                    Settings.Data.Keyboard.Pause.key,
                    Settings.Data.Keyboard.Turn.key
                };

                // If the pressed key is already bound, the first action using it is set to KeyCode
                // 0 (None), and Filter shows that as an empty label.
                if (keys.Any(x => x == key)) 
                {
                    // A literal 0 converts to KeyCode, so this calls the key overload.
                    Set(keys.FindIndex(x => x == key), 0);
                }
            }


        // -------------

        // DEFAULT

        public void Default()
        {
            // Ends any capture first, so a pending key cannot overwrite the restored defaults.
            StopInput();

            // Rebuilds both the keyboard and gamepad bindings from their default sets.
            Settings.Data.Keyboard = new Settings._ControlsData(Settings._Input.Keyboard);
            Settings.Data.Joypad = new Settings._ControlsData(Settings._Input.Gamepad);

            RefreshAlways();
            Settings.Save();
        }


        // --------------

        // TOOLS

        private string Filter(string name)
        {
            // Shortens Unity key names for display: "Alpha1" becomes "1", "None" becomes an empty
            // string, and "JoystickButton3" becomes "Button 3".
            return name.Replace("Alpha", "").Replace("None", "").Replace("JoystickButton", "Button ");
        }
    }
}
