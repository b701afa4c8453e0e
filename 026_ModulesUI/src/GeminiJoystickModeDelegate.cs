using System;
using Components.UI.Shortcuts;

namespace Modules.UI
{
	/// <summary>
	/// Selection delegate choosing what the joystick controls on bus Index: position, rotation,
	/// crop, focus or shuttle.
	/// </summary>
	public class GeminiJoystickModeDelegate : Components.UI.Shortcuts.Delegate
	{
        public const string BaseName = "geminijoystickmode";
		/// <summary>
		/// Indexes the joystick mode delegate.
		/// </summary>
		private int _Index = 0;

		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public int Index
		{
			get { return _Index; }
			set { _Index = value; }
		}

		/// <summary>
		/// Gets the prefix.
		/// </summary>
		/// <value>
		/// The prefix.
		/// </value>
		public string Prefix
		{
			get
			{
                // Index 0 gives "geminijoystickmode0", matching the name passed to the base
                // constructor.
                return BaseName + Index.ToString();
			}
		}

		/// <summary>
		/// Gets the gemini joystick mode options.
		/// </summary>
		/// <value>
		/// The gemini joystick mode options.
		/// </value>
		public string[] GeminiJoystickModeOptions
		{
			get
			{
				return new string[] { "position", "rotation", "crop", "focus", "shuttle"};
			}
		}

		/// <summary>
		/// Gets the gemini joystick mode shortcuts.
		/// </summary>
		/// <value>
		/// The gemini joystick mode shortcuts.
		/// </value>
		public string[] GeminiJoystickModeShortcuts
		{
			get
			{
				return new string[] {};
			}
		}


        /// <summary>
        /// Initializes a new instance of the <see cref="GeminiJoystickModeDelegate"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        public GeminiJoystickModeDelegate(int index)
			: base(BaseName + index.ToString(), BaseName + index.ToString() + "_delegate")
		{
			Index = index;
			Init();
		}

        public override string[] Options
        {
            get { return GeminiJoystickModeOptions; }
        }

        public override string[] ClientShortcuts
        {
            get { return GeminiJoystickModeShortcuts; }
        }
    }
}
