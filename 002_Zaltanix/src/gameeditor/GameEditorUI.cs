/*
 * Static IMGUI helpers for the editor menus, to be called while GUI is being drawn. The field
 * helpers take the current value and return the edited value each frame, and the caller stores the
 * result. Collapsible sections open layout groups that EndCollapse must close. List pickers keep
 * their open state in a ref bool owned by the caller. The slider and the back button use
 * GameEditor.instance, so they need a live GameEditor.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace zaltanix.gameeditor
{
    public class GameEditorUI
    {
        public static void SeparatorWide()
        {
            GUILayout.Box(string.Empty, GUILayout.MinHeight(16), GUILayout.Height(10));
        }

        public static void SeparatorMedium()
        {
            GUILayout.Box(string.Empty, GUILayout.MinHeight(10), GUILayout.Height(8));
        }

        public static void SeparatorThin()
        {
            GUILayout.Box(string.Empty, GUILayout.MinHeight(6), GUILayout.Height(4));
        }

        public static string TextField(string label, string val)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            // A null value is shown as an empty field.
            if (val == null) val = string.Empty;
            string ret = GUILayout.TextField(val);
            GUILayout.EndHorizontal();

            return ret;
        }

        public static int IntField(string label, int val)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            string strVal = val.ToString();
            strVal = GUILayout.TextField(strVal);
            // Only digits and minus signs survive. For example, "12a" becomes "12" and parses to
            // 12. Text that still fails to parse, such as "", "-" or an overflowing number, keeps
            // the previous val.
            strVal = Regex.Replace(strVal, "[^-0-9]", string.Empty);
            int result;
            if (!int.TryParse(strVal, out result))
                result = val;
            GUILayout.EndHorizontal();

            return result;
        }

        public static float FloatField(string label, float val)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            // The format drops a leading zero, so 0.5 shows as ".5" and 1.25 as "1.25". Only
            // digits and '.' are kept from the edited text.
            string strVal = val.ToString("#.0######");
            strVal = GUILayout.TextField(strVal);
            strVal = Regex.Replace(strVal, "[^0-9.]", string.Empty);
            float result;
            if (!float.TryParse(strVal, out result))
                result = val;
            GUILayout.EndHorizontal();

            return result;
        }

        public static bool Toggle(string label, bool val)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            val = GUILayout.Toggle(val, string.Empty);
            GUILayout.EndHorizontal();

            return val;
        }

        /** Collapsables **/
        public static bool StartCollapse(string label, bool open)
        {
            // Returns the toggled state, which the caller must store and pass back next frame.
            // Three groups are opened even when the section is closed, so EndCollapse must always
            // be called. Content inside is indented by 12.
            string prefix = string.Empty;
            if (open)
                prefix = "▼ ";
            else
                prefix = "▷ ";

            label = prefix + label;

            GUILayout.BeginVertical("box");
            // Left alignment applies only to this header button. Afterwards it is set to
            // MiddleCenter.
            GUI.skin.button.alignment = TextAnchor.MiddleLeft;

            if (GUILayout.Button(label))
            {
                open = !open;
            }

            GUI.skin.button.alignment = TextAnchor.MiddleCenter;
            GUILayout.BeginHorizontal();
            GUILayout.Space(12);
            GUILayout.BeginVertical();

            return open;
        }

        public static void EndCollapse()
        {
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        /** Menu Buttons **/
        public static string ListPicker(string label, string curPickString, string[] enumNames, ref bool isOpen)
        {
            int count = enumNames.Length;
            int curPick = 0;
            for (int i = 0; i < count; i++)
            {
                if (curPickString == enumNames[i])
                {
                    curPick = i;
                    break;
                }
            }

            curPick = ListPicker(label, curPick, enumNames, ref isOpen);

            return enumNames[curPick];
        }

        /// <summary>
        /// An out-of-range index falls back to 0. For example, 5 with three names becomes 0.
        /// Clicking the header toggles isOpen. Picking an entry selects it and closes the list. The
        /// current entry is marked " &gt; ".
        /// </summary>
        public static int ListPicker(string label, int curPick, string[] enumNames, ref bool isOpen)
        {
            int count = enumNames.Length;
            if (curPick >= count)
            {
                curPick = 0;
            }
            if (curPick < 0)
            {
                curPick = 0;
            }

            GUILayout.BeginVertical("box");

            GUILayout.BeginHorizontal();

            GUILayout.Label(label);

            if (GUILayout.Button(enumNames[curPick]))
            {
                isOpen = !isOpen;
            }

            GUILayout.EndHorizontal();

            if (isOpen)
            {
                GUI.skin.button.alignment = TextAnchor.MiddleLeft;
                for (int i = 0; i < count; i++)
                {
                    GUILayout.BeginHorizontal();

                    string prefix = " - ";
                    if (i == curPick)
                    {
                        prefix = " > ";
                    }

                    GUILayout.Label(prefix);

                    bool hasChanged = GUILayout.Button(enumNames[i]);

                    GUILayout.EndHorizontal();

                    // The row group is closed before acting on the click. Later rows in the loop
                    // compare against the newly picked index.
                    if (hasChanged)
                    {
                        curPick = i;
                        isOpen = false;
                    }
                }

                GUI.skin.button.alignment = TextAnchor.MiddleCenter;
            }

            GUILayout.EndVertical();

            return curPick;
        }

        /** Number Button Selector **/
        public static float Slider(string label, float val, float minVal, float maxVal)
        {
            // The value label takes 20% of the menu width and shows three decimals. For example,
            // 0.5 shows as "0.500".
            GameEditorSettings settings = GameEditor.instance.settings;

            GUILayout.BeginVertical("box");

            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            GUILayout.Label(val.ToString("0.000"), GUILayout.Width(settings.menuWidth * 0.2f));
            GUILayout.EndHorizontal();

            float result = GUILayout.HorizontalSlider(val, minVal, maxVal);

            GUILayout.EndVertical();

            return result;
        }

        // Buttons
        public static bool BackButton()
        {
            // Returns true on the frame the click pops the menu stack.
            if (GUILayout.Button("Back"))
            {
                GameEditor.instance.PopMenu();
                return true;
            }

            return false;
        }
    }
}
