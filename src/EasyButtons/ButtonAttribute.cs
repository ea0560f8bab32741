using System;
namespace EasyButtons
{

    /// <summary>
    /// Only one per method, so a method has a single mode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public sealed class ButtonAttribute : Attribute
    {
        /// <summary>
        /// Decides whether the inspector button is clickable in edit mode, play mode, or both.
        /// </summary>
        public ButtonMode mode;

        public ButtonAttribute(ButtonMode mode = ButtonMode.AlwaysEnabled)
        {
            this.mode = mode;
        }

    }

}
