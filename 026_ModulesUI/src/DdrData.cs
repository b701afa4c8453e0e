/*
 * Pairs a DDR with an integer index and a settable auto-play action.
 */
using Components.UI.DDR;

namespace Modules.UI
{
  public class DdrData
  {
    public DDR Ddr { get; set; }

    public int SwitIndex { get; set; }

    public AutoPlayAction Action { get; set; }

    public DdrData ( DDR ddr, int switIndex )
    {
      // Each new instance starts doing nothing until Action is assigned.
      Action = AutoPlayAction.DoNothing;
      Ddr = ddr;
      SwitIndex = switIndex;
    }
  }
}
