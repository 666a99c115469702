/*
 * Forwards an animation event's integer argument to the handler attached to onEvent.
 */
using System;

public class GameOverAnimEvent : GdMonoBehaviour {
    public Action<int> onEvent;

    public void Event(int param0) {
        GdUtil.Call(onEvent, param0);
    }
}
