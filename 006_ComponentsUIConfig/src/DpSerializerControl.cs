/*
 * Saves a UserControl's public DependencyProperty fields to the session store, one lowercased
 * attribute per property, under a lowercased section name. Initialize loads the stored strings
 * into the properties and subscribes to the session's SaveForExit event. SaveToSession then writes
 * the values back, either when called or at exit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows.Media.Animation;
using Components.UI;
using System.Globalization;
using System.Xml.Serialization;

namespace Components.UI.Config
{
	public class DpSerializerControl : UserControl
	{
		/// <summary>
		/// Stays null until Initialize runs. While it is null, GetSaveXml returns null and
		/// SaveToSession throws.
		/// </summary>
		private string m_serializationName = null;
		/// <summary>
		/// A fixed culture keeps stored numbers readable under any user locale, so 0.5 is saved as
		/// "0.5", never "0,5".
		/// </summary>
		static readonly CultureInfo m_USCulture = new CultureInfo("en-US", false);

		public DpSerializerControl()
		{

		}

		public DpSerializerControl(string saveName)
		{
			Initialize(saveName);
		}

		public XElement GetSaveXml()
		{
			if (m_serializationName == null)
				return null;

			XElement saveElem = new XElement(m_serializationName);

			foreach (DependencyProperty prop in GetDependencyProperties())
			{
				var val = GetValue(prop);
				saveElem.SetAttributeValue(prop.Name.ToLower(), val);
			}

			return saveElem;
		}

		/// <summary>
		/// saveName must be non-null. A missing or empty attribute leaves the property at its
		/// current value.
		/// </summary>
		public void Initialize(string saveName)
		{
			m_serializationName = saveName.ToLower();

			SessionHandler.GetSessionHandler().SaveForExit += OnAppExit;

			foreach (DependencyProperty prop in GetDependencyProperties())
			{
				string val = SessionHandler.GetSessionHandler().GetAttribute(prop.Name.ToLower(), m_serializationName);

				if (string.IsNullOrEmpty(val))
					continue;

				//Special cases:
				if (prop.PropertyType == typeof(Color))
					SetValue(prop, ColorConverter.ConvertFromString(val));
				else if (!string.IsNullOrEmpty(val))
				{
					// If conversion fails, for example "abc" for an int property, the value is
					// dropped and the property keeps its value.
					try { SetValue(prop, Convert.ChangeType(val, prop.PropertyType, m_USCulture)); }
					catch { }
				}
			}
		}

		public void SaveToSession()
		{
			if (m_serializationName == null)
				throw new Exception("Tried to serialize uninitialized " + this.GetType().ToString() + " .  Use DpSerializerControl.Initialize(String saveName).");

			foreach (DependencyProperty prop in GetDependencyProperties())
			{
				var val = GetValue(prop);
				// Null values are skipped, so a string already stored for that property stays in
				// the session.
				if (val != null)
					SessionHandler.GetSessionHandler().SetAttribute(prop.Name.ToLower(), Convert.ToString(val, m_USCulture), m_serializationName, false);
			}
		}

		public void RestoreDefaults()
		{
			foreach (DependencyProperty prop in GetDependencyProperties())
				ClearValue(prop);
		}

		protected List<DependencyProperty> GetDependencyProperties()
		{
			var props = new List<DependencyProperty>();

			foreach (var field in GetType().GetFields())
				if (field.GetValue(this) != null && field.GetValue(this).GetType() == typeof(DependencyProperty))
					props.Add((DependencyProperty)field.GetValue(this));

			return props;
		}

		// Cleanup event handler
		void OnAppExit(object sender, EventArgs e)
		{
			SaveToSession();
		}
	}
}
