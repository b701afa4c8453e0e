using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using System.Globalization;
using System.Xml.Serialization;
using System.Windows.Threading;

namespace Components.UI.Config
{
	/// This class provides automatic serialization of a DependencyObject to and from the application session.
	/// To use this class, subclass it and add any public DependencyProperty objects.  The name of
	/// the dependency property (accessed by calling DependencyProperty.Name) will be used as the name of the
	/// attribute that this will serialize under.
	public class DpSerializer : DependencyObject
	{
		protected string m_serializationName = null;
		private string m_initWithName = null; // Used to track whether we were unable to initialize at creation because the session hadn't loaded yet 
		/// <summary>
		/// Parsing uses fixed en-US number and date formats, without user overrides.
		/// </summary>
		static readonly CultureInfo m_USCulture = new CultureInfo("en-US", false);

		public DpSerializer()
		{

		}

		/// <summary>
		/// Subscribes before trying to initialize, so a session that finishes loading afterwards
		/// still triggers the retry in OnSessionInitialized. A null saveName throws here.
		/// </summary>
		public DpSerializer(string saveName)  // Tracks when the session loads, in case it hasn't loaded yet
		{
			SessionHandler.GetSessionHandler().Initialized += OnSessionInitialized;
			if (!Initialize(saveName.ToLower()))
				m_initWithName = saveName.ToLower();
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

		public void ClearData()
		{
			if (m_serializationName == null)
				return;

			foreach (DependencyProperty prop in GetDependencyProperties())
				ClearValue(prop);
		}

		public void Cleanup()
		{
			// Saves first, then unsubscribes, so the exit handler will not save this object a
			// second time.
			if (m_serializationName != null)
				SaveToSession();
			SessionHandler.GetSessionHandler().SaveForExit -= OnAppExit;
			SessionHandler.GetSessionHandler().Initialized -= OnSessionInitialized;
		}

		public virtual bool Initialize(string saveName)
		{
			if (saveName == null)
				return false;

			if (SessionHandler.GetSessionHandler().IsInitialized())
			{
				m_serializationName = saveName.ToLower();

				SessionHandler.GetSessionHandler().SaveForExit += OnAppExit;

				foreach (DependencyProperty prop in GetDependencyProperties())
				{
					string val = SessionHandler.GetSessionHandler().GetAttribute(prop.Name.ToLower(), m_serializationName);

					// A missing or empty attribute keeps the property's default value.
					if (string.IsNullOrEmpty(val))
						continue;

					//Special cases:
					if (prop.PropertyType == typeof(Color))
						SetValue(prop, ColorConverter.ConvertFromString(val));
					else if (prop.PropertyType.BaseType == typeof(Enum))
					{
						try { SetValue(prop, Enum.Parse(prop.PropertyType, val)); }
						catch { continue; }
					}
					else if (!string.IsNullOrEmpty(val))
					{
						try
						{
							// Any value that fails conversion is dropped silently, so a stale or
							// corrupt entry never stops the other properties from loading.
							SetValue(prop, Convert.ChangeType(val, prop.PropertyType, m_USCulture));
						}
						catch { }
					}

				}

				return true;
			}

			return false;
		}

		public void SaveToSession()
		{
			if (m_serializationName == null)
				throw new Exception("Tried to serialize uninitialized " + this.GetType().ToString() + " .  Use DpSerializer.Initialize(String saveName).");

			foreach (DependencyProperty prop in GetDependencyProperties())
			{
				object val = GetValue(prop);

				// Null values are not written, so an older stored value stays in the session.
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

			// Only public fields holding a DependencyProperty are found, including static
			// registrations. Properties whose type is generic are skipped.
			foreach (var field in GetType().GetFields())
				if (field.GetValue(this) != null && field.GetValue(this).GetType() == typeof(DependencyProperty) && !(((DependencyProperty)field.GetValue(this)).PropertyType.IsGenericType))
					props.Add((DependencyProperty)field.GetValue(this));

			return props;
		}

		// Cleanup event handler
		void OnAppExit(object sender, EventArgs e)
		{
			SaveToSession();
		}

		// Use this handler to initialize if we had to wait for the session to load.  This protects against a race condition that could occur while booting.
		void OnSessionInitialized(object sender, EventArgs e)
		{
			// SetValue must run on the object's own thread, and Initialized may be raised
			// elsewhere. The name is cleared only after a successful initialize.
			if (m_initWithName != null)
				Dispatcher.Invoke(() =>
				{
					if (Initialize(m_initWithName))
						m_initWithName = null;
				});
		}
	}
}
