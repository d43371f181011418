using UnityEngine;

public class TitleScreenDone : MonoBehaviour {

    //this script is called when the intro action has completed and moves the title screen on to the next step

    public TitleScreen titleScreen;

    /// <summary>
    /// Private, so it is reached only by name, such as from an animation event. Renaming it breaks
    /// that link.
    /// </summary>
    void MoveNext()
    {
        titleScreen.SetPressAnyActive();
    }
}
