/*
 * Empty base type; a component of it on MenuManager marks a pending request.
 */
namespace app.scene.maingame.menu
{
    public class Request<T> : app.util.Behaviour
    {
    }
}
