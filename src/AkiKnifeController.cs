/*
 * Plays a one-shot overlay animation in a single coroutine: a brief camera flash, a growing image,
 * then a fade, after which it runs the optional callback and destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AkiKnifeController :MonoBehaviour
{
    public UnityAction action;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(anime());

    }

    IEnumerator anime()
    {
        yield return new WaitForSeconds(0.2f);
        FlashEffect effect = Main.getMainCamera().AddComponent<FlashEffect>();
        effect.curShader = Resources.Load<Shader>("Shader/Flash");
        transform.Find("Root_N").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(0.2f);
        Destroy(effect);
        transform.Find("Root_N").GetComponent<Image>().color = new Color(1, 1, 1, 1);

        GameObject aki = transform.Find("Root_N/Aki_N").gameObject;
        RectTransform tf = aki.GetComponent<RectTransform>();
        aki.SetActive(true);
        float time = 0.2f;
        // These rates give about 400 by 590 of growth in 0.2 seconds. At 60 fps each frame adds
        // roughly 33 by 49, and the last frame can overshoot slightly.
        float dx = 400 / time;
        float dy = 590 / time;
        while (time>0)
        {
            time -= Time.deltaTime;
            tf.sizeDelta = new Vector2(tf.sizeDelta.x + Time.deltaTime * dx, tf.sizeDelta.y + Time.deltaTime * dy);
            yield return null;
        }



        yield return new WaitForSeconds(1f);
        time = 0.5f;
        while (time > 0)
        {
            time -= Time.deltaTime;
            // Alpha equals the remaining time, so both images drop to about 0.5 opacity and then
            // fade to zero over half a second.
            transform.Find("Root_N").GetComponent<Image>().color = new Color(1, 1, 1, time);
            aki.GetComponent<Image>().color = new Color(1, 1, 1, time);
            yield return null;
        }
        if (action != null)
        {
            action();
        }
        Destroy(gameObject);


    }

}
