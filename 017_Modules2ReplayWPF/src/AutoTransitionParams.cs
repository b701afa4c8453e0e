/*
 * Holds the settings of an output bus transition and raises PropertyChanged whenever one of its
 * stored values actually changes, so bound views can follow it. Duration is computed from two of
 * those settings rather than stored. Serialize and Deserialize round-trip Reverse, PingPong,
 * AutoPlay and LengthMultiplier through a single "OutputBusTransition" child element;
 * DefaultLength and Fader are not written.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Linq;

namespace Modules2.Replay.WPF
{
	public class AutoTransitionParams : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged Members
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
		#endregion

		#region Public Members

		#region Duration
		public double Duration
		{
			// Computed on each read, e.g. DefaultLength 2 and LengthMultiplier 1.5 give 3;
			// changing either input raises a notification under its own name only, never
			// "Duration".
			get { return (DefaultLength*LengthMultiplier); }
		}
		#endregion Duration

		#region Default Length
		private double m_default_length;
		public double DefaultLength
		{
			get
			{
				return m_default_length;
			}

			set
			{
				// Assigning the current value is a no-op and raises no event; the same guard is
				// used by every setter here.
				if (value != m_default_length)
				{
					m_default_length = value;
					NotifyPropertyChanged("DefaultLength");
				}
			}
		}
		#endregion Default Length

		#region Length Multiplier
		private double m_length_multiplier;
		public double LengthMultiplier
		{
			get { return m_length_multiplier; }

			set
			{
				if (value != m_length_multiplier)
				{
					m_length_multiplier = value;
					NotifyPropertyChanged("LengthMultiplier");
				}
			}
		}
		#endregion Length Multiplier

		#region Reverse
		private bool m_reverse;
		public bool Reverse
		{
			get
			{
				return m_reverse;
			}

			set
			{
				if (value != m_reverse)
				{
					m_reverse = value;
					NotifyPropertyChanged("Reverse");
				}
			}
		}

		#endregion Reverse

		#region Ping Pong
		private bool m_ping_pong;
		public bool PingPong
		{
			get
			{
				return m_ping_pong;
			}

			set
			{
				if (value != m_ping_pong)
				{
					m_ping_pong = value;
					NotifyPropertyChanged("PingPong");
				}
			}
		}
		#endregion Ping Pong

		#region Auto Play
		private bool m_auto_play;
		public bool AutoPlay
		{
			get
			{
				return m_auto_play;
			}

			set
			{
				if (value != m_auto_play)
				{
					m_auto_play = value;
					NotifyPropertyChanged("AutoPlay");
				}
			}
		}

		#endregion Auto Play

		#region Fader Value
		/// <summary>
		/// Created once per instance and exposed without a setter, so callers change the fader's
		/// contents, never the object itself.
		/// </summary>
		private FaderData m_FaderData = new FaderData();
		public FaderData Fader
		{
			get { return m_FaderData; }
		}
		#endregion Fader Value

		#endregion Public Members

		#region Construction
		public AutoTransitionParams()
		{
			// Fields start as false and 0, so Reverse and PingPong raise nothing here; after
			// construction Duration is 1 × 1 = 1.
			Reverse = false;
			PingPong = false;
			AutoPlay = true;
			DefaultLength = 1;
			LengthMultiplier = 1;
		}
		#endregion Construction

		#region Serialization


		public void Serialize(XElement parentNode)
		{

			// A null parent is ignored silently rather than throwing.
			if (parentNode == null)
				return;

			var node = new XElement("OutputBusTransition",
				new XAttribute("reverse", Reverse), new XAttribute("ping_pong", PingPong),
				new XAttribute("auto_play", AutoPlay), new XAttribute("length_multiplier", LengthMultiplier));
			parentNode.Add(node);
		}

		public void Deserialize(XElement parentNode)
		{

			if (parentNode == null)
				return;
			var node = parentNode.Element("OutputBusTransition");
			if (node == null)
				return;
			// A missing attribute makes the nullable cast yield null, so the current value is
			// kept; a present but unparsable value throws FormatException.
			Reverse = (bool?) node.Attribute("reverse") ?? Reverse;
			PingPong = (bool?) node.Attribute("ping_pong") ?? PingPong;
			AutoPlay = (bool?) node.Attribute("auto_play") ?? AutoPlay;
			LengthMultiplier = (double?) node.Attribute("length_multiplier") ?? LengthMultiplier;
		}


		#endregion Serialization
	}
}
