/*
 * Empty class with only a public parameterless constructor.
 */
namespace FrameWork.Communication3.CLR;


public class Utilities {
  public Utilities() {
  }
}
