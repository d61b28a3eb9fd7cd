/*
 * Builds the input-manager names for one pad: "p", the pad id, then a suffix picked by the enum
 * value. The enum's integer value indexes the arrays directly, so enum order and array order must
 * match.
 */
using UnityEngine;

public static class InputHelper
{
    /// <summary>
    /// Index equals the PadButton value; for example, index 0 with pad 2 gives "p2A".
    /// </summary>
    public static string[] m_ButtonName = {
                                "A", //PadButton.A = 0,
                                "B",
                                "X",
                                "Y",
                                "START",
                                "SELECT",
                                "BL",
                                "BR",
                                "HatL",
                                "HatR",
                                 };
    /// <summary>
    /// Index equals the PadAxis value; for example, index 0 with pad 1 gives "p1TL".
    /// </summary>
    public static string[] m_AxisName ={
                                    "TL", //PadAxis.TRIGGERS_LEFT = 0,
                                    "TR",
                                    "DPX",
                                    "DPY",
                                    "H",
                                    "V",
                                    "HR",
                                    "HV"
                                 };

    public static string GetButtonName(int PlayerPadID, PadButton ButtonName)
    {
        // An enum value past the array end throws IndexOutOfRangeException.
        return "p" + PlayerPadID.ToString() + m_ButtonName[(int)ButtonName];
    }

    public static string GetAxisName(int PlayerPadID, PadAxis AxisName)
    {
        return "p" + PlayerPadID.ToString() + m_AxisName[(int)AxisName];
    }

}
