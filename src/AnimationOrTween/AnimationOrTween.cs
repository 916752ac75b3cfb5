using UnityEngine;
using System;

namespace AnimationOrTween
{
    /// <summary>
    /// The numeric values carry meaning: -1 is backwards and 1 is forwards.
    /// </summary>
    [DoNotObfuscateNGUI]
    public enum Direction
    {
        /// <summary>
        /// The animation will play backwards.
        /// </summary>

        Reverse = -1,

        /// <summary>
        /// The direction will be determined automatically, based on whether the tween is currently playing or not.
        /// </summary>

        Toggle = 0,

        /// <summary>
        /// The animation will play forward.
        /// </summary>

        Forward = 1,
    }


    [DoNotObfuscateNGUI]
    public enum EnableCondition
    {
        /// <summary>
        /// Do nothing if the object is currently disabled.
        /// </summary>

        DoNothing = 0,

        /// <summary>
        /// Enable the object before playing.
        /// </summary>

        EnableThenPlay,

        /// <summary>
        /// Play the animation even if the object is disabled.
        /// </summary>

        IgnoreDisabledState,
    }

    /// <summary>
    /// The values line up with Direction, so -1 means reverse and 1 means forward.
    /// </summary>
    [DoNotObfuscateNGUI]
    public enum DisableCondition
    {
        /// <summary>
        /// Disable the game object if the animation finished playing in a reverse direction.
        /// </summary>

        DisableAfterReverse = -1,

        /// <summary>
        /// Do not disable the object after the animation group finishes playing.
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// Disable the game object if the animation finished playing in a forward direction.
        /// </summary>

        DisableAfterForward = 1,
    }

    /// <summary>
    /// Event Delegate trigger condition.
    /// </summary>

    [DoNotObfuscateNGUI]
    public enum Trigger
    {
        /// <summary>
        /// On mouse click or touch down and up on the same collider.
        /// </summary>

        OnClick,

        /// <summary>
        /// On Mouse hover (on, off).
        /// </summary>

        OnHover,

        /// <summary>
        /// On mouse or touch-based press (down, up).
        /// </summary>

        OnPress,

        /// <summary>
        /// On mouse hover (only on).
        /// </summary>

        OnHoverTrue,

        /// <summary>
        /// On mouse hover (only off).
        /// </summary>

        OnHoverFalse,

        /// <summary>
        /// On mouse or touch-based press (only down).
        /// </summary>

        OnPressTrue,

        /// <summary>
        /// On mouse or touch-based press (only up).
        /// </summary>

        OnPressFalse,

        /// <summary>
        /// On enable or disable event.
        /// </summary>

        OnActivate,

        /// <summary>
        /// On enable event.
        /// </summary>

        OnActivateTrue,

        /// <summary>
        /// On disable event.
        /// </summary>

        OnActivateFalse,

        /// <summary>
        /// On double-click event.
        /// </summary>

        OnDoubleClick,

        /// <summary>
        /// On selection event (on, off).
        /// </summary>

        OnSelect,

        /// <summary>
        /// On selection event (on).
        /// </summary>

        OnSelectTrue,

        /// <summary>
        /// On selection event (off).
        /// </summary>

        OnSelectFalse,
    }


}
