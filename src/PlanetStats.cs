/*
 * Shows the planet's population and money each frame as whole numbers. While the population is
 * below the planet's lowPopWarning threshold, it flashes the population text and plays a looping
 * alarm.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetStats : MonoBehaviour {
    public Text populationField;
    public Text moneyField;

    public Color lowPopWarning;
    public AudioSource lowPopAlarm;

    private Color populationNormalColor;
    private float flashTimer;

	// Use this for initialization
	void Start () {
        populationNormalColor = populationField.color;
        lowPopAlarm = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Planet.Instance != null) {
            float pop = Planet.Instance.Population;
            populationField.text = pop.ToString("F0") + " M";
            moneyField.text = "$" + Planet.Instance.Money.ToString("F0") + " B";

            if (pop < Planet.Instance.lowPopWarning) {
                flashTimer += Time.deltaTime;
                if (flashTimer > 1) { flashTimer -= 1; }
                // flashTimer wraps within 0 to 1, and |t - 0.5| * 2 forms a triangle wave (1 at
                // t=0, 0 at t=0.5, then back to 1), so the text blinks once per second.
                float flash = Mathf.Abs(flashTimer - .5f) * 2;
                populationField.color = Color.Lerp(Color.clear, lowPopWarning, flash);
                if (!lowPopAlarm.isPlaying) {
                    lowPopAlarm.Play();
                    lowPopAlarm.loop = true;
                }
            } else {
                populationField.color = populationNormalColor;
                // Clearing loop lets the alarm finish its current play and then stop, rather than
                // cutting it off.
                lowPopAlarm.loop = false;
            }
        }
	}
}
