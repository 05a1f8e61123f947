/*
 * A dialog form with one bound element, an Animator, which plays the "Connecting" state when
 * PlayConnectingAnimation is called.
 */
using UnityEngine;

public class ConnectingDlg : UIForm
{
    public enum ConnectingElement
    {
        Connecting_Object_Animation,
    }

    private Animator connectingAnimator;

    public override void Initialize()
    {
        base.Initialize();
        this.BindElements<ConnectingElement>();
    }

    public override void Deinitialize()
    {
        base.Deinitialize();
    }

    public override void BindComponents()
    {
        base.BindComponents();
        // PlayConnectingAnimation dereferences this field, so BindComponents must have run before
        // that call.
        connectingAnimator = this.GetElement<Animator>(ConnectingElement.Connecting_Object_Animation);
    }

    public override void PlayConnectingAnimation()
    {
        base.PlayConnectingAnimation();
        connectingAnimator.Play("Connecting");
    }
}
