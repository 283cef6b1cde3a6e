/*
 * Fades three shared materials out after each game start: on the GameStart event their colours are
 * reset to the defaults, and three coroutines each wait their own delay and then raise a flag.
 * While a flag is up, FixedUpdate lowers that material's alpha a little each physics step through
 * SetAlfa, which drops the flag once alpha reaches zero. The materials are assets, so every
 * renderer using them shows the fade until the next reset.
 */
using UnityEngine;
using System.Collections;

public class FadeOut : MonoBehaviour {

	public GameObject dynamicParent;
	public GameObject staticParent;
	public Transform player;

	private bool startIconFade;
	public Color iconsDefaultColor = new Color(1, 1, 1, 0.2509804f);
	public Material iconsMaterial;
	public float iconsFadeAfter = 3f;
    public float iconsFadeTime = 1f;

    private bool startTextsFade;
    public Color textsDefaultColor = new Color(1, 1, 1, 1f);
	public Material textsMaterial;
	public float textsFadeAfter = 3f;
	public float textsFadeTime = 1f;
    
    private bool startPowerUpFade;
    public Color powerUpsTextsDefaultColor = new Color(1, 1, 1, 0.2509804f);
    public Material powerUpsTextMaterial;
    public float powerUpsFadeAfter = 4f;
    public float powerUpsFadeTime = 2f;

    void Awake()
    {
        GameCommunication.GameStart += HandleGameStart;
    }

    void OnDestroy()
    {
        GameCommunication.GameStart -= HandleGameStart;
    }

    void FixedUpdate()
    {
        if (startIconFade)
            SetAlfa(iconsMaterial, Time.fixedDeltaTime / iconsFadeTime);
        if (startTextsFade)
            SetAlfa(textsMaterial, Time.fixedDeltaTime / textsFadeTime);
        if (startPowerUpFade)
            SetAlfa(powerUpsTextMaterial, Time.fixedDeltaTime / powerUpsFadeTime);
    }

    void HandleGameStart()
    {
        ResetSprites();
        StartCoroutine ("FadeIcons");
        StartCoroutine ("FadeTexts");
        StartCoroutine("FadePowerUps");
    }

	IEnumerator FadeIcons() {
		yield return new WaitForSeconds(iconsFadeAfter);
		startIconFade = true;
	}

	IEnumerator FadeTexts() {
		yield return new WaitForSeconds(textsFadeAfter);
		startTextsFade = true;
	}

    IEnumerator FadePowerUps()
    {
        yield return new WaitForSeconds(powerUpsFadeAfter);
        startPowerUpFade = true;
    }

	public void SetAlfa(Material material, float value) {
		Color clr = material.color;
		clr.a -= value;
		material.color = clr;
		if(material.color.a <= 0) {
			if(material.name == iconsMaterial.name)
				startIconFade = false;
			if(material.name == textsMaterial.name)
				startTextsFade = false;
            if (material.name == powerUpsTextMaterial.name)
                startPowerUpFade = false;
        }
	}

    private void ResetSprites()
    {
        iconsMaterial.color = iconsDefaultColor;
        textsMaterial.color = textsDefaultColor;
        powerUpsTextMaterial.color = powerUpsTextsDefaultColor;
    }
}
