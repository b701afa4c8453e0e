/*
 * Turns the child elements of a live set file into plain objects: info, settings, inputs, presets
 * and UI start and end positions. Each XElement constructor accepts null and then keeps its
 * defaults, so missing elements or attributes still give usable values. LiveSetInfoConfig builds
 * its own settings and inputs. LivesetUIConfig is built separately by the caller, and its end
 * scale may override the settings' MaxScale. Parameterless constructors and Xml attributes let
 * XmlSerializer fill the same properties.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;

#endregion

namespace Components.UI.LiveSetControls.Entities
{
    [Serializable]
    public class LiveSetInfoConfig
    {
        public LiveSetInfoConfig()
        {
        }

        /// <summary>
        /// A null element gives null names, default settings, two inputs and an empty preset array.
        /// </summary>
        public LiveSetInfoConfig(XElement element)
        {
            XAttribute xAttribute;

            xAttribute = element == null ? null : element.Attribute("type");
            if (xAttribute != null)
            {
                Type = xAttribute.Value;
            }

            xAttribute = element == null ? null : element.Attribute("shot_name");
            if (xAttribute != null)
            {
                ShotName = xAttribute.Value;
            }

            xAttribute = element == null ? null : element.Attribute("set_name");
            if (xAttribute != null)
            {
                SetName = xAttribute.Value;
            }

            Settings = new LiveSetSettingsConfig(element == null ? null : element.Element("settings"));

            var elem = element == null ? null : element.Element("inputs");

            // Without an inputs element, two inputs numbered 0 and 1 are created. An inputs
            // element with no input children gives an empty array.
            Inputs = elem != null
                ? elem
                     .Elements("input")
                     .Select(x => new LiveSetInputConfig(x))
                     .ToArray()
                : new[]
                {
                    new LiveSetInputConfig {Number = 0}, new LiveSetInputConfig {Number = 1},
                };

            if (element != null && element.Element("presets") != null)
            {
                var presets = element.Element("presets");

                var p = new List<LiveSetItem>();

                foreach (var preset in presets.Elements("preset"))
                {
                    // A missing offsetX, offsetY or scale becomes 0. Text that is not a number
                    // makes the explicit double conversion throw out of the constructor.
                    p.Add(new LiveSetItem
                    {
                        Offset = new Point(preset.Attribute("offsetX") != null ? (double) preset.Attribute("offsetX") : 0,
                                preset.Attribute("offsetY") != null ? (double) preset.Attribute("offsetY") : 0),
                        Scale = preset.Attribute("scale") != null ? (double) preset.Attribute("scale") : 0
                    });
                }

                Presets = p.ToArray();
            }
            else
            {
                // Presets is an empty array, not null, when there is no presets element.
                Presets = new LiveSetItem[0];
            }
        }

        [XmlAttribute("type")]
        public string Type {get; set;}

        [XmlAttribute("set_name")]
        public string SetName {get; set;}

        [XmlAttribute("shot_name")]
        public string ShotName {get; set;}

        [XmlElement("settings")]
        public LiveSetSettingsConfig Settings {get; set;}

        [XmlArray("inputs")]
        [XmlArrayItem("input", typeof(LiveSetInputConfig))]
        public LiveSetInputConfig[] Inputs {get; set;}

        public LiveSetItem[] Presets { get; private set; }
    }

    [Serializable]
    public class LiveSetSettingsConfig
    {
        public LiveSetSettingsConfig()
        {
        }

        // установка значений
        public LiveSetSettingsConfig(XElement element)
        {
            XAttribute xAttribute;

            xAttribute = element == null ? null : element.Attribute("xres");
            if (xAttribute != null)
            {
                // The explicit int conversion throws on text that is not an integer, such as
                // "1920.5".
                Width = (int) xAttribute;
            }

            xAttribute = element == null ? null : element.Attribute("yres");
            if (xAttribute != null)
            {
                Height = (int) xAttribute;
            }

            xAttribute = element == null ? null : element.Attribute("aspect_ratio");
            AspectRatio = xAttribute == null ? "16:9" : (string) xAttribute;

            xAttribute = element == null ? null : element.Attribute("max_zoom");
            MaxScale = xAttribute == null ? 5 : (double) xAttribute;
        }

        [XmlAttribute("xres")]
        public int Width {get; set;}

        [XmlAttribute("yres")]
        public int Height {get; set;}

        [XmlAttribute("aspect_ratio")]
        public string AspectRatio {get; set;}

        [XmlAttribute("max_zoom")]
        public double MaxScale {get; set;}
    }

    [Serializable]
    public class LiveSetInputConfig
    {
        public LiveSetInputConfig()
        {
        }

        // установка значений
        public LiveSetInputConfig(XElement element)
        {
            XAttribute xAttribute;

            xAttribute = element == null ? null : element.Attribute("no");
            if (xAttribute != null)
            {
                Number = (int) xAttribute;
            }

            xAttribute = element == null ? null : element.Attribute("positionable");
            if (xAttribute != null)
            {
                IsPositionable = (bool) xAttribute;
            }

            xAttribute = element == null ? null : element.Attribute("keyable");
            IsKeyable = xAttribute != null && (bool) xAttribute;

            xAttribute = element == null ? null : element.Attribute("name");
            Name = xAttribute == null ? "" : (string) xAttribute;
        }

        [XmlAttribute("no")]
        public int Number {get; set;}

        [XmlAttribute("positionable")]
        public bool IsPositionable {get; set;}

        [XmlAttribute("keyable")]
        public bool IsKeyable {get; set;}

        [XmlAttribute("name")]
        public string Name {get; set;}
    }

    /// <summary>
    /// Start and end positions, each a scale and an offset, read from the start_position and
    /// end_position children of a UI element.
    /// </summary>
    public class LivesetUIConfig
    {
        public LivesetUIConfig()
        {
        }

        public LivesetUIConfig(XElement element)
        {
            // Defaults are set before the null check, so a null element yields start scale 1, end
            // scale 5 and zero offsets.
            StartScale = 1;
            StartOffset = new Point(0, 0);

            HasEndScale = false;
            EndScale = 5;
            EndOffset = new Point(0, 0);

            if (element == null)
            {
                return;
            }

            XElement elem = element.Element("start_position");

            if (elem != null)
            {
                if (elem.Attribute("mul") != null)
                {
                    try
                    {
                        // "mul" holds two comma-separated invariant-culture numbers, and the
                        // larger one is kept: "1.5,2" gives 2. A single value or bad text throws,
                        // is caught, and the default remains.
                        var splitter = ((string) elem.Attribute("mul")).Split(',');
                        StartScale = Math.Max(Convert.ToDouble(splitter[0], CultureInfo.InvariantCulture), Convert.ToDouble(splitter[1], CultureInfo.InvariantCulture));
                    }
                    catch
                    {
                    }
                }

                if (elem.Attribute("add") != null)
                {
                    try
                    {
                        // "add" holds x and y as invariant-culture numbers, so "10,-4" gives
                        // Point(10, -4). A parse failure keeps the zero offset.
                        var splitter = ((string) elem.Attribute("add")).Split(',');
                        StartOffset = new Point(Convert.ToDouble(splitter[0], CultureInfo.InvariantCulture), Convert.ToDouble(splitter[1], CultureInfo.InvariantCulture));
                    }
                    catch
                    {
                    }
                }
            }

            // The end position is parsed the same way as the start. Only its scale also sets a
            // flag.
            elem = element.Element("end_position");

            if (elem != null)
            {
                if (elem.Attribute("mul") != null)
                {
                    try
                    {
                        var splitter = ((string) elem.Attribute("mul")).Split(',');
                        EndScale = Math.Max(Convert.ToDouble(splitter[0], CultureInfo.InvariantCulture), Convert.ToDouble(splitter[1], CultureInfo.InvariantCulture));
                        // Set only after both numbers parse, so a malformed end mul leaves
                        // HasEndScale false and the settings' MaxScale unchanged.
                        HasEndScale = true;
                    }
                    catch
                    {
                    }
                }

                if (elem.Attribute("add") != null)
                {
                    try
                    {
                        var splitter = ((string) elem.Attribute("add")).Split(',');
                        EndOffset = new Point(Convert.ToDouble(splitter[0], CultureInfo.InvariantCulture), Convert.ToDouble(splitter[1], CultureInfo.InvariantCulture));
                    }
                    catch
                    {
                    }
                }
            }
        }

        public Point StartOffset { get; private set; }

        public double StartScale { get; private set; }

        public Point EndOffset { get; private set; }

        public bool HasEndScale { get; private set; }

        public double EndScale { get; private set; }
    }
}
