/*
 * Asks the player what to do when lives run out. In the area map it opens itself when
 * TransitionMap enters LifeEmpty. Elsewhere a caller must use Open, because only TransitionMap is
 * watched. Yes leads to LifeTrade, while No returns the map to its previous state or, outside the
 * map, leads to GameOver.
 */
using UnityEngine;

public class LifeEmptyController : SSPopupController
{
    // Start is called before the first frame update
    void Start()
    {
        base.Start();

        SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StateChanged += StateChanged;
    }

    private void OnDestroy()
    {
        // The unsubscribe is skipped when the TransitionManager singleton instance is null.
        if (SingletonMonoBehaviour<TransitionManager>.Instance != null)
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StateChanged -= StateChanged;
        }
    }

    void SetContent()
    {
        Content.text = PopupWordTable.GetWord("LifeEmpty");
    }

    protected override void YesButtonAnimationFinished()
    {
        if (InAreaMapScene())
            NextTransitionMap = TransitionMap.Status.LifeTrade;
        else
            NextTransitionMainGame = TransitionMainGame.Status.LifeTrade;

        CloseWindow();
    }

    protected override void NoButtonAnimationFinished()
    {
        if (InAreaMapScene())
            NextTransitionMap = SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.PrevState;
        else
            NextTransitionMainGame = TransitionMainGame.Status.GameOver;

        CloseWindow();
    }

    void StateChanged(object sender, System.EventArgs e)
    {
        var current = SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap;
        if (current.State == TransitionMap.Status.LifeEmpty)
        {
            SetContent();
            OpenWindow();
        }
    }

    public void Open()
    {
        SetContent();

        OpenWindow();
    }
}
