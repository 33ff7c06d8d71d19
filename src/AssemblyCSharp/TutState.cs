/*
 * A serializable enum of twelve named states, numbered 0 to 11 in order.
 */
using System;

[Serializable]
public enum TutState
{
    bartying,
    fruiting,
    coining,
    mushrooming,
    bigMushrooming,
    axeing,
    crocing,
    spiking,
    elephanting,
    shielding,
    awakeCrocing,
    poisonFruiting
}
