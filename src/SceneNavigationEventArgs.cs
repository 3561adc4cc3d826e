/*
 * Event arguments carrying the source and destination scenes of a navigation, filled through plain
 * properties after parameterless construction.
 */
using System;

public class SceneNavigationEventArgs : EventArgs
{
    private Scene _fromScene;
    private Scene _toScene;

    public SceneNavigationEventArgs()
    {

    }

    public Scene FromScene
    {
        get { return _fromScene; }
        set { _fromScene = value; }
    }

    public Scene ToScene
    {
        get { return _toScene; }
        set { _toScene = value; }
    } 

}
