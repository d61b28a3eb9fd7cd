/*
 * Lists ten pad buttons, numbered from zero in declaration order.
 */
using UnityEngine;

public enum PadButton
{
    A,
    B,
    X,
    Y,
    START,
    SELECT,
    LB,
    RB,
    LEFT_STICK_THUMB,
    RIGHT_STICK_THUMB

}
