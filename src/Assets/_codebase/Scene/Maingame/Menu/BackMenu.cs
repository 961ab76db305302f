/*
 * Runs the given back-navigation coroutine on the MenuManager object, then removes this component,
 * which ends the manager's busy state.
 */
#region

using System.Collections;

#endregion

namespace app.scene.maingame.menu
{
    public class BackMenu : Request<MenuManager>
    {
        public BackMenu setup(IEnumerator corutine)
        {
            StartCoroutine(wait(corutine));
            return this;
        }

        public IEnumerator wait(IEnumerator corutine)
        {
            yield return StartCoroutine(corutine);
            Destroy(this);
        }
    }
}
