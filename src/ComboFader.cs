using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ComboFader : MonoBehaviour
{
    public TextMeshProUGUI mTextObj;
    public float mFadeTime;

    public void OnFadeStart() {
        mTextObj.alpha = 1f;
        // The fade below lowers the renderer's alpha, so that is brought back too.
        mTextObj.CrossFadeAlpha(1f, 0f, true);
        StartCoroutine(OnFadeOut());
    }

    IEnumerator OnFadeOut() {
        // The text stays fully visible for half a second before fading.
        yield return new WaitForSeconds(0.5f);

        mTextObj.CrossFadeAlpha(0f, mFadeTime, false);

        yield return new WaitForSeconds(mFadeTime);

        // Hides the parent, so the whole combo display goes once the fade ends.
        transform.parent.gameObject.SetActive(false);
    }

}
