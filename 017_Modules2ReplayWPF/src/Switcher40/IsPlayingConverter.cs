/*
 * A WPF value converter between a playback state and a bool: Convert yields true only for ePlay,
 * and ConvertBack casts true to enum value 1 and false to 0. It has a private constructor and is
 * shared through the static Instance.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Modules2.Replay.WPF.Switcher40
{
	// ------------------------------------------------------
	// 
	public class IsPlayingConverter : IValueConverter
	{
		private IsPlayingConverter() { }
		public static IsPlayingConverter Instance { get { return ms_instance; } }

		public object 
		Convert (object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
			{
			return ((HeadsUpDisplayModel.PBStateEnum)value == HeadsUpDisplayModel.PBStateEnum.ePlay);
			}

		public object 
		ConvertBack (object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
			{
			return (HeadsUpDisplayModel.PBStateEnum)((bool)value ? 1 : 0);
			}


		private static IsPlayingConverter ms_instance = new IsPlayingConverter ();
		}
		}
