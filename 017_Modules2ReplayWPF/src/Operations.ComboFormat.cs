using Components.UI.Ext;

namespace Modules2.Replay.WPF
{
	public partial class Operations
	{
		/// <summary>
		/// Sets the icon (combo format) of an input's selected source from the kind of source it is,
		/// as the remote-capture viewer does: a follow source takes the format of what it follows.
		/// </summary>
		private void SetInputSourceComboFormatType(ExternalInputSourceController extInputSrcController)
		{
			ExternalSourceModel externalSourceModel = extInputSrcController.CurrentExternalSource as ExternalSourceModel;
			var sourceType = extInputSrcController.GetSelectedSourceType();

			if (externalSourceModel == null || sourceType == InputSourceType.None) return;

			switch (sourceType)
			{
				case InputSourceType.ExtSource:
					externalSourceModel.ComboFormatType = ComboFormatType.ExtFormatType;
					break;
				case InputSourceType.NDISource:
					externalSourceModel.ComboFormatType = externalSourceModel.Type == ExternalSourceModel.TypeEnum.NDIHardwareSourceAg ? ComboFormatType.HWFormatType : ComboFormatType.NDIType;
					break;
				case InputSourceType.MediaSource:
					externalSourceModel.ComboFormatType = ComboFormatType.MediaType;
					break;
				case InputSourceType.FollowSource:
					FollowInputModel target = externalSourceModel as FollowInputModel;
					if (target.InputSourceType == InputSourceType.ExtSource)
						target.ComboFormatType = ComboFormatType.ExtFormatType;
					else if (target.InputSourceType == InputSourceType.MediaSource)
						target.ComboFormatType = ComboFormatType.MediaType;
					else if (target.InputSourceType == InputSourceType.NDISource)
						target.ComboFormatType = target.Type == ExternalSourceModel.TypeEnum.NDIHardwareSourceAg ? ComboFormatType.HWFormatType : ComboFormatType.NDIType;
					break;
				default:
					externalSourceModel.ComboFormatType = ComboFormatType.None;
					break;
			}
		}
	}
}
