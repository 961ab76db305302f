/*
 * Sound resource bound to the "SYSTEM" player. playerSettings builds a new Settings on every read,
 * using the same name that playerName returns, and both constructors forward to SoundResource with
 * destroyEnable defaulting to true.
 */
namespace app.sound {
using briteren.framework;
using briteren.framework.sound;

public class SystemReousce : SoundResource {
  static public briteren.framework.sound.Player.Settings playerSettings {
    get { return new Player.Settings("SYSTEM", 1.0f, 16); }
  }

  override public string playerName {
    get { return "SYSTEM"; }
  }

  public SystemReousce(string resourceName, bool destroyEnable = true)
  : base(resourceName, destroyEnable) {
  }

  public SystemReousce(string resourceName, string accessName, bool destroyEnable = true)
  : base(resourceName, accessName, destroyEnable) {
  }
}
}
