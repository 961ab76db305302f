/*
 * Sound resource bound to the "BGM" player. playerSettings builds a new Settings on every read,
 * using the same name that playerName returns, and both constructors forward to SoundResource with
 * destroyEnable defaulting to true.
 */
namespace app.sound {
using briteren.framework;
using briteren.framework.sound;

public class BgmReousce : SoundResource {
  static public briteren.framework.sound.Player.Settings playerSettings {
    get { return new Player.Settings("BGM", 1.0f, 2); }
  }

  override public string playerName {
    get { return "BGM"; }
  }

  public BgmReousce(string resourceName, bool destroyEnable = true)
  : base(resourceName, destroyEnable) {
  }

  public BgmReousce(string resourceName, string accessName, bool destroyEnable = true)
  : base(resourceName, accessName, destroyEnable) {
  }
}
}
