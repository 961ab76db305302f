/*
 * Sound resource bound to the "SE" player. playerSettings builds a new Settings on every read,
 * using the same name that playerName returns, and both constructors forward to SoundResource with
 * destroyEnable defaulting to true.
 */
namespace app.sound {
using briteren.framework;
using briteren.framework.sound;

public class SeReousce : SoundResource {
  static public briteren.framework.sound.Player.Settings playerSettings {
    get { return new Player.Settings("SE", 1.0f, 64); }
  }

  override public string playerName {
    get { return "SE"; }
  }

  public SeReousce(string resourceName, bool destroyEnable = true)
  : base(resourceName, destroyEnable) {
  }

  public SeReousce(string resourceName, string accessName, bool destroyEnable = true)
  : base(resourceName, accessName, destroyEnable) {
  }
}
}
