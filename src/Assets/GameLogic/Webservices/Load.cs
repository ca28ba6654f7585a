/*
 * Declares an empty public class with no members or behaviour.
 */
namespace Assets.GameLogic.Webservices {
  public class Load {

  }
}
