/*
 * Saves and restores a derived object's dependency properties in the session store, found by
 * reflection over its public fields. Values are stored under lowercase property names, keyed by
 * the lowercase save name. Initialize loads the values and subscribes to the exit save. If the
 * session is not ready at construction, the name is kept and Initialize is retried from the
 * session's Initialized event on the object's dispatcher. Cleanup saves once more and unsubscribes
 * both handlers, and all text is converted with a fixed en-US culture.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Reflection;
using System.Globalization;

using Framework.UI;
using Components.UI.Config;

namespace Modules2.Replay.WPF
{
    public class DpSerializer : DependencyObject
    {
        protected string m_serializationName;
        /// <summary>
        /// useUserOverride false ignores local overrides of this culture, so a value of 0.5 is
        /// written and read as "0.5" on any machine.
        /// </summary>
        private static readonly CultureInfo m_USCulture = new CultureInfo("en-US", false);
        /// <summary>
        /// Holds the save name while the session is not ready; it is cleared once a retried
        /// Initialize succeeds.
        /// </summary>
        private string m_initWithName;
        public DpSerializer()
        {
        }
        public DpSerializer(string saveName)
        {
            // Subscribing before trying Initialize means a session that becomes ready afterwards
            // still triggers the retry.
            SessionHandler.GetSessionHandler().Initialized += new EventHandler(OnSessionInitialized);

            if (!Initialize(saveName))
                m_initWithName = saveName;
        }

        /// <summary>
        /// Returns null before initialization. Each property becomes an attribute with a lowercase
        /// name, and a null value leaves no attribute because SetAttributeValue with null removes
        /// it.
        /// </summary>
        public XElement GetSaveXml()
        {
            if (this.m_serializationName == null)
                return null;

            XElement xml = new XElement(this.m_serializationName);
            foreach (DependencyProperty dp in GetDependencyProperties())
            {
                object val = this.GetValue(dp);
                xml.SetAttributeValue(dp.Name.ToLower(), val);
            }
            return xml;
        }

        /// <summary>
        /// Drops the local value of each property; does nothing before initialization.
        /// </summary>
        public void ClearData()
        {
            if (this.m_serializationName == null)
                return;

            XElement xml = new XElement(this.m_serializationName);
            foreach (DependencyProperty dp in GetDependencyProperties())
            {
                ClearValue(dp);
            }
            return;
        }
       
        public void Cleanup()
        {
            // The final save is skipped when never initialized, since SaveToSession would throw.
            // Unsubscribing with new delegate instances works because delegates with the same
            // target and method compare equal.
            if (this.m_serializationName != null)
                this.SaveToSession();
            SessionHandler.GetSessionHandler().SaveForExit -= new EventHandler(OnAppExit);
            SessionHandler.GetSessionHandler().Initialized -= new EventHandler(OnSessionInitialized);
        }
        // virtual so filters can infact set the property stored
        public virtual bool Initialize(string saveName)
        {
            if (saveName == null)
                return false ;
            SessionHandler session = SessionHandler.GetSessionHandler();
            if (session.IsInitialized())
            {
                m_serializationName = saveName.ToLower();
                session.SaveForExit += new EventHandler(OnAppExit);

                foreach (DependencyProperty dp in GetDependencyProperties())
                {
                    string strValue = session.GetAttribute(dp.Name.ToLower(), this.m_serializationName);
                    if (!String.IsNullOrEmpty(strValue))
                    {
                        if (dp.PropertyType == typeof(Color))
                            this.SetValue(dp, ColorConverter.ConvertFromString(strValue));
                        else if (dp.PropertyType.BaseType == typeof(Enum))
                        {
                            try
                            {
                                this.SetValue(dp, Enum.Parse(dp.PropertyType, strValue));
                            }
                            catch { }
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(strValue))
                            {
                                try
                                {
                                    this.SetValue(dp, Convert.ChangeType(strValue,dp.PropertyType,m_USCulture));
                                }
                                catch {}
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Throws when uninitialized; properties whose value is null are not written.
        /// </summary>
        public void SaveToSession()
        {
            if (this.m_serializationName == null)
                throw new Exception("Tried to serialize uninitialized " + this.GetType().ToString() +
                    " .  Use DpSerializer.Initialize(String saveName).");

            foreach (DependencyProperty dp in GetDependencyProperties())
            {
                object obj = this.GetValue(dp);
                if (obj != null)
                {
                    SessionHandler.GetSessionHandler().SetAttribute(dp.Name.ToLower(),
                        Convert.ToString(obj, m_USCulture), this.m_serializationName, false);
                }
            }

        }

        public void RestoreDefaults()
        {
            foreach (DependencyProperty dp in GetDependencyProperties())
            {
                this.ClearValue(dp);
            }
           
        }

        /// <summary>
        /// Reflects over the fields returned by GetType().GetFields(). A field counts when it holds
        /// exactly a DependencyProperty whose property type is not generic, so a
        /// List&lt;T&gt;-typed property is left out. Static fields are read too, because
        /// FieldInfo.GetValue ignores the instance for them.
        /// </summary>
        protected List<DependencyProperty> GetDependencyProperties()
        {
            List<DependencyProperty> dps = new List<DependencyProperty>();
            foreach (FieldInfo fi in this.GetType().GetFields())
            {
                if (fi.GetValue(this) != null && fi.GetValue(this).GetType() == typeof(DependencyProperty) &&
                    !((DependencyProperty)fi.GetValue(this)).PropertyType.IsGenericType)
                {
                    dps.Add((DependencyProperty)fi.GetValue(this));
                }
            }

            return dps;
        }

        /// <summary>
        /// Same filter as GetDependencyProperties, minus fields that carry the given attribute.
        /// </summary>
        protected List<DependencyProperty> GetDependencyPropertiesExcluding(Type attributeType)
        {
            List<DependencyProperty> dps = new List<DependencyProperty>();
            foreach (FieldInfo fi in this.GetType().GetFields())
            {
                if (fi.GetValue(this) != null && fi.GetValue(this).GetType() == typeof(DependencyProperty) &&
                    !((DependencyProperty)fi.GetValue(this)).PropertyType.IsGenericType &&
                    !Attribute.IsDefined(fi, attributeType ) )
                {
                    dps.Add((DependencyProperty)fi.GetValue(this));
                }
            }

            return dps;
        }
        /// <summary>
        /// Same filter, keeping only fields that carry the given attribute; DpRecorder uses it to
        /// collect the properties it must not record.
        /// </summary>
        protected List<DependencyProperty> GetDependencyPropertiesRequiring(Type attributeType)
        {
            List<DependencyProperty> dps = new List<DependencyProperty>();
            foreach (FieldInfo fi in this.GetType().GetFields())
            {
                if (fi.GetValue(this) != null && fi.GetValue(this).GetType() == typeof(DependencyProperty) &&
                    !((DependencyProperty)fi.GetValue(this)).PropertyType.IsGenericType &&
                    Attribute.IsDefined(fi, attributeType))
                {
                    dps.Add((DependencyProperty)fi.GetValue(this));
                }
            }

            return dps;
        }
        #region Member Methods
        
        /// <summary>
        /// Subscribed only by a successful Initialize, so the exit save runs only for initialized
        /// objects.
        /// </summary>
        private void OnAppExit(object sender, EventArgs e)
        {
            this.SaveToSession();
        }

        #endregion
        private void OnSessionInitialized(object sender, EventArgs e)
        {
            if (m_initWithName != null)
                // this code never runs under the GUI thread - the Dispatcher.Invoke() ensures that
                this.Dispatcher.Invoke(new Action(() => 
                    {
                        if (this.Initialize(m_initWithName))
                            m_initWithName = null;
                    })
                );
        }
    }
}
