/*
 * Lists three menu states, numbered from zero in declaration order.
 */
using UnityEngine;

public enum MenuState
{
    INTRO,
    CHAR_SELECT,
    OTHER
}
