/*
 * Adds nothing to ClipModel; its constructor passes owner and parent to the base.
 */
using Components.UI.CG;
using Components.UI.DDR.ViewModels;

namespace Components.UI.DDR.Models
{
	public class TransitionModel : ClipModel
	{
		public TransitionModel(RootViewModel owner, ViewModel parent)
			: base(owner, parent)
		{
		}
	}
}
