/*
 * Fades this object's renderer color from one color to another, optionally back again, in a
 * coroutine started by startFade. doFade waits for a renderer, shows the SimpleGUIElement on the
 * same object and waits out any delay. It reports STATUS_FADE0, STATUS_FADE1 and STATUS_FADE_DONE
 * to the handler at the start, the midpoint and the end, then hides the element.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiFader: MonoBehaviour {
	
	/// <summary>
	/// Status codes passed to the FadeStatusHandler, in this order.
	/// </summary>
	public static int STATUS_FADE0 = 0;
	public static int STATUS_FADE1 = 1;
	public static int STATUS_FADE_DONE = 2;

	protected FadeStatusHandler notifyFadeStatus;
	protected float delayFadeStart = 0;
	protected float fadeTime;
	protected Color c1 = new Color(1,1,1,0);
	protected Color c2 = new Color(1,1,1,1);
	protected bool reverseFade = true;

    public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, FadeStatusHandler handler) {
		startFade(color1, color2, totalTime, doReverseFade, handler, 0);
	}

    public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, FadeStatusHandler handler, float delayFadeStart) {
        c1 = color1;
        c2 = color2;
        reverseFade = doReverseFade;
        notifyFadeStatus = handler;
		this.delayFadeStart = delayFadeStart;
        // For a reverse fade, totalTime is split between both directions, e.g. 2 seconds gives 1
        // second toward c2 and 1 back to c1.
        if (reverseFade) {
            fadeTime = totalTime * 0.5f;
        } else {
            fadeTime = totalTime;
        }

        if (GetComponent<Renderer>() != null) {
            GetComponent<Renderer>().material.color = c1;
        }
	
        StartCoroutine(doFade());
    } // end fade
	
    private IEnumerator doFade() {
		
		// wait for our renderer to be available
		while (GetComponent<Renderer>() == null) {
			yield return null;
		}
		
		GetComponent<Renderer>().material.color = c1;
		
        float currentTime = 0;
        bool done = false;
		
		SimpleGUIElement elem = GetComponent<SimpleGUIElement>();
		elem.show();
		
		// wait if delay being used
		if (delayFadeStart > 0) {
			yield return new WaitForSeconds(delayFadeStart);
		}
		
		// notify
		if (notifyFadeStatus != null) {
            notifyFadeStatus(STATUS_FADE0);
            // Each notification is followed by a one-frame wait before the fade continues.
            yield return null;
		}
		
        // do first fade
        while (!done) {
			currentTime += Time.deltaTime;
            // Progress is elapsed time over fadeTime, clamped to 1 on the last step; with fadeTime
            // 1 and 0.25 s frames, t runs 0.25, 0.5, 0.75, 1.
            float t = currentTime / fadeTime;
			
            if (t >= 1.0f) { t = 1; done = true; }
            GetComponent<Renderer>().material.color = Color.Lerp(c1, c2, t);
            yield return null;
        }
		
		
        // notify
        if (notifyFadeStatus != null) {
            notifyFadeStatus(STATUS_FADE1);
            yield return null;
        }
		
		yield return null;
		
        if (reverseFade) {
            // do fade back
            currentTime = 0; done = false;
            while (!done) {
                currentTime += Time.deltaTime;
                float t = currentTime / fadeTime;
                if (t >= 1.0f) { t = 1; done = true; }
                GetComponent<Renderer>().material.color = Color.Lerp(c2, c1, t);
                yield return null;
            }
        }
		else {
			yield return null;
		}

		// notify we're done
		if (notifyFadeStatus != null) {
			notifyFadeStatus(STATUS_FADE_DONE);
		}
		
		elem.hide();
	} // end doFade
	
	
}
