namespace app.scene.maingame.menu
{
    public abstract class Request<T> : app.util.Behaviour
    {
    }
}
