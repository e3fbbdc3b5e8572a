/*
 * Flips the content half a turn around the Y axis with DOTween, one button for each direction. At
 * the midpoint of each turn, when the content is edge-on, it toggles the done button.
 */
using DG.Tweening;
using MQ.View;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {

    [SerializeField]
    private Button flipButton;

    [SerializeField]
    private Button flipBackButton;

    [SerializeField]
    private Button doneButton;

    [SerializeField]
    private Transform content;

    [SerializeField]
    private float duration = 0.28f;

    private void Start()
    {
        flipButton.onClick.AddListener(onFlipButtonClick);
        flipBackButton.onClick.AddListener(onFlipBackButtonClick);
    }

    private void onFlipButtonClick()
    {
        // SetRelative adds -180 degrees to the current rotation, so repeated clicks keep turning
        // instead of stopping at a fixed angle.
        content.DORotate(new Vector3(0, -180f, 0f), duration).SetRelative().SetEase(Ease.Linear);
        // Invoke runs halfway through the turn, for example 0.14 s into 0.28 s. Because it looks
        // up the method by its string name, renaming toggleDoneButton breaks it without a compile
        // error.
        Invoke("toggleDoneButton", duration / 2f);
    }

    private void onFlipBackButtonClick()
    {
        content.DORotate(new Vector3(0, 180f, 0f), duration).SetRelative().SetEase(Ease.Linear);
        Invoke("toggleDoneButton", duration / 2f);
    }

    private void toggleDoneButton()
    {
        // This flips the current state, so two flips in a row leave the button as it was.
        doneButton.gameObject.SetActive(!doneButton.gameObject.activeSelf);
    }

	private void Update () {
		
	}
}
