// Stands in for the Unity Input System package: the pointer (touch or mouse), whose values the host sets.
namespace UnityEngine.InputSystem
{
    using UnityEngine.InputSystem.Controls;

    public class Pointer
    {
        public static Pointer current { get; } = new Pointer();

        public ButtonControl press { get; } = new ButtonControl();
        public Vector2Control position { get; } = new Vector2Control();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        float value;

        public float ReadValue() => value;

        /// <summary>1 pressed, 0 released (the stand-in's own member).</summary>
        public void SetValue(float value) { this.value = value; }
    }

    public class Vector2Control
    {
        Vector2 value;

        public Vector2 ReadValue() => value;

        /// <summary>The pointer's screen position in pixels (the stand-in's own member).</summary>
        public void SetValue(Vector2 value) { this.value = value; }
    }
}
