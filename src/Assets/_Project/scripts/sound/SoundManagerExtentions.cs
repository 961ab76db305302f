/*
 * Extension methods that let callers name a sound by its SoundResourcesList.Type. Each one looks
 * up the entry with SoundResourcesList.get and forwards it to the matching SoundManager overload.
 */
using briteren.framework.request;
using briteren.framework.sound;
using app.sound;

public static class SoundManagerExtentions {
  static public void prepareResource(this SoundManager soundManager, SoundResourcesList.Type type) {
    soundManager.prepareResource(SoundResourcesList.get(type));
  }

  static public RequestBehavior requestPlay(this SoundManager soundManager, SoundResourcesList.Type type, PlayOption playOption = null) {
    var resource = SoundResourcesList.get(type);
    // The RequestBehavior comes straight from SoundManager.requestPlay, and a null playOption is
    // passed through unchanged.
    return soundManager.requestPlay(resource.playerName, resource._resourceName, playOption);
  }
}
