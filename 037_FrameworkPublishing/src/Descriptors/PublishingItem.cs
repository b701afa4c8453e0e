/*
 * Plain descriptor for a plugin: an ID, a name and a major/minor/build version. ParseXML builds
 * one from a <plugin> element whose version numbers sit on a nested <properties> element. It reads
 * values through the class's own static attribute helpers, which fall back to default values when
 * an attribute is missing or does not parse.
 */
using System;
using System.Xml.Linq;

namespace Framework.Publishing.Descriptors
{
	public sealed class PublishingItem
	{
		#region Members
		#endregion

		#region Constructor
		#endregion

		#region Properties
		public Guid ID { get; set; }
		public string Name { get; set; }

		public int MajorVersion { get; set; }
		public int MinorVersion { get; set; }
		public int BuildVersion { get; set; }
		#endregion

		#region Methods
		public PublishingItem()
		{
			// Gives a parsed item a random ID when the XML carries no id attribute.
			ID = Guid.NewGuid();
		}

		public static PublishingItem ParseXML(XElement element)
		{
			PublishingItem result = null;
			// XName comparison with a string, so only an unqualified "plugin" element matches, and
			// case matters. Any other name returns null. element is dereferenced here without a
			// null check.
			if (element.Name == "plugin")
			{
				result = new PublishingItem();

				// Parse IDs
				if (HasAttribute("id", ref element))
				{
					// An id attribute that fails to parse yields Guid.Empty, which replaces the
					// random ID set by the constructor.
					result.ID = GetValueFromAttribute<Guid>("id", ref element);
				}

				if (HasAttribute("name", ref element))
				{
					result.Name = GetValueFromAttribute<string>("name", ref element);
				}

				if (HasElement("properties", ref element))
				{
					XElement properties = element.Element("properties");
					if (HasAttribute("major", ref properties))
					{
						result.MajorVersion = GetValueFromAttribute<int>("major", ref properties);
					}

					if (HasAttribute("minor", ref properties))
					{
						result.MinorVersion = GetValueFromAttribute<int>("minor", ref properties);
					}

					if (HasAttribute("build", ref properties))
					{
						result.BuildVersion = GetValueFromAttribute<int>("build", ref properties);
					}
				}
			}

			return result;
		}//eom

		/// <summary>
		/// Handles only string, int, double, bool and Guid. A missing or unparseable attribute
		/// gives the type's default: "", 0, 0.0, false or Guid.Empty. Example: major="abc" gives 0.
		/// For any other T, result is a bare object and the cast at the end throws
		/// InvalidCastException.
		/// </summary>
		public static T GetValueFromAttribute<T>(string name, ref XElement element)
		{
			object result = new object();
			Type type = typeof(T);

			if (type == typeof(string))
			{
				if (HasAttribute(name, ref element))
				{
					result = element.Attribute(name).Value;
				}
				else
				{
					result = string.Empty;
				}
			}
			else if (type == typeof(int))
			{
				int value = 0;
				if (HasAttribute(name, ref element))
				{
					// TryParse sets value to 0 on failure, so the default survives a bad string.
					int.TryParse(element.Attribute(name).Value, out value);
				}

				result = value;
			}
			else if (type == typeof(double))
			{
				double value = 0;
				if (HasAttribute(name, ref element))
				{
					double.TryParse(element.Attribute(name).Value, out value);
				}

				result = value;
			}
			else if (type == typeof(bool))
			{
				bool value = false;
				if (HasAttribute(name, ref element))
				{
					bool.TryParse(element.Attribute(name).Value, out value);
				}

				result = value;
			}
			else if (type == typeof(Guid))
			{
				Guid value = new Guid();
				if (HasAttribute(name, ref element))
				{
					Guid.TryParse(element.Attribute(name).Value, out value);
				}

				result = value;
			}

			return (T)result;
		}//eom

		public static bool HasAttribute(string name, ref XElement element)
		{
			return element.Attribute(name) == null ? false : true;
		}//eom

		public static bool HasElement(string name, ref XElement element)
		{
			return element.Element(name) == null ? false : true;
		}//eom
		#endregion
	}
}
