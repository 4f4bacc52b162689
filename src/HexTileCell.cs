/*
 * A planet hex tile that owns one structure instance and drives its UI: the structure sprite, a
 * level badge, a health bar, a stat summary and a fill preview for a build in progress.
 * BuildStructure stores the prefab to build and resets a timer. Update advances that timer, sped
 * up by the BUILD_BOOST stat, and calls FinishBuild once it reaches the prefab's buildTime.
 * FinishBuild swaps in a new instance that carries over accumulated cost and missing health. A
 * tile with no instance gets one from emptyStructure in Update.
 */
using UnityEngine;
using Gamelogic.Grids;

public class HexTileCell : TileCell {
    private RectTransform rectTransform;
    [SerializeField]
    private GameObject structureInstance;
	private Structure structure;
	public FlatHexPoint gridCoord;
    public GameObject emptyStructure;
    public Sprite emptySprite;
    public UnityEngine.UI.Image background;
    public UnityEngine.UI.Image structureImage;
    public UnityEngine.UI.Image structurePreview;
    public UnityEngine.UI.Image healthBar;
    public UnityEngine.UI.Image levelIndicator;
    public UnityEngine.UI.Text statSummary;
    public UnityEngine.UI.Text bonusStat;
    public Sprite[] levelImages;

	private bool isFocus;

    [SerializeField]
    private Color color = Color.white;
    private float alpha = 1f;

    private Canvas canvas;
    private CanvasGroup canvasGroup;

    private float buildTimer;
    /// <summary>
    /// The prefab being built, not an instance. Null means no build is in progress, which
    /// IsBuilding, IsUpgrading, CurrentBuild and BuildPercent all test.
    /// </summary>
    private GameObject currentBuild;

    public Structure Structure {
        get {
            return structure;
        }
    }

    public GameObject StructureInstance {
        get {
            return structureInstance;
        }
        // Points the new structure back at this cell and refreshes the sprite and the level badge.
        // levelImages is indexed by level - 1, so level 3 shows levelImages[2], and level 1 or
        // lower hides the badge.
        set {
            structureInstance = value;
            structure = structureInstance.GetComponent<Structure>();
            structure.cell = this;
            if (structure.structureImageHex != null) {
                structureImage.sprite = structure.structureImageHex;
                structureImage.enabled = true;
            } else {
                structureImage.enabled = false;
            }
            if (structure.level > 1) {
                levelIndicator.sprite = levelImages[structure.level - 1];
                levelIndicator.enabled = true;
            } else {
                levelIndicator.enabled = false;
            }
        }
    }

    public bool IsFocus {
        get {
            return isFocus;
        }
        // Sorting order 100 draws the focused tile above the others at 0. The stat summary appears
        // only on a focused tile whose structure is not an EmptyStructure.
        set {
            isFocus = value;
            if (isFocus) {
                if (canvas != null) {
                    canvas.sortingOrder = 100;
                }
            } else {
                if (canvas != null) {
                    canvas.sortingOrder = 0;
                }
            }
            if (Structure is EmptyStructure) {
                statSummary.gameObject.SetActive(false);
            } else {
                statSummary.gameObject.SetActive(isFocus);
            }
        }
    }

    public bool IsBuilding {
        get {
            return currentBuild != null;
        }
    }

    public bool IsUpgrading {
        get {
            if (currentBuild != null) {
                Structure otherStruct = currentBuild.GetComponent<Structure>();
                return otherStruct.level > 1;
            }
            return false;
        }
    }

    public Structure CurrentBuild {
        get {
            if (currentBuild != null) {
                return currentBuild.GetComponent<Structure>();
            } else {
                return null;
            }
        }
    }

    /// <summary>
    /// With a build in progress, returns the fraction done, so 3 s into a 10 s build gives 0.3.
    /// With no build it reports 1.
    /// </summary>
    public float BuildPercent {
        get {
            if (currentBuild != null) {
                Structure otherStruct = currentBuild.GetComponent<Structure>();
                return buildTimer / otherStruct.buildTime;
            }
            return 1;
        }
    }

    public override Color Color {
        get {
            return color;
        }
        set {
            color = value;
            background.color = color;

            __UpdatePresentation(true);
        }
    }

    public float Alpha {
        get {
            return alpha;
        }
        // The value is stored even before Start finds the CanvasGroup. It only reaches the canvas
        // once it is set again, and Update does that every frame.
        set {
            alpha = value;
            if (canvasGroup != null) {
                canvasGroup.alpha = alpha;
            }
        }
    }
    /// <summary>
    /// A tile without a background disables itself, so its Update never runs. Otherwise Start
    /// caches the child Canvas's RectTransform, Canvas and CanvasGroup, which IsFocus, Alpha and
    /// Dimensions rely on.
    /// </summary>
    public void Start() {
        if (background == null) {
            Debug.LogWarning("No background set for tile.");
            this.enabled = false;
            return;
        }
        GameObject canvasObj = transform.Find("Canvas").gameObject;
        if (canvasObj != null) {
            rectTransform = canvasObj.GetComponent<RectTransform>();
            canvas = canvasObj.GetComponent<Canvas>();
            canvasGroup = canvasObj.GetComponent<CanvasGroup>();
        }
        bonusStat.gameObject.SetActive(false);
        __UpdatePresentation(true);
    }

    public void Update() {
        if (structureInstance == null) {
            // Assigning through the property also links the new empty structure to this cell.
            StructureInstance = Instantiate(emptyStructure, transform);
        } 
        Structure currentStructure = StructureInstance.GetComponent<Structure>();
        if (healthBar != null && currentStructure != null) {
            if (currentStructure.health == null) {
                Debug.LogWarning("Structure has no health.");
            } else if (currentStructure.health.destructible) {
                healthBar.enabled = true;
                // The bar fills with damage taken: a HealthPercent of 0.75 gives a fill of 0.25.
                healthBar.fillAmount = 1f - currentStructure.health.HealthPercent;
            } else {
                healthBar.enabled = false;
                healthBar.fillAmount = 0;
            }
        }

        if (currentBuild != null) {
            int boost = Planet.Instance.GetStatValue(Stat.BUILD_BOOST, this);
            // BUILD_BOOST is a percentage added to build speed. A boost of 50 advances the timer
            // 1.5 s per second, so a 10 s build finishes in about 6.7 s.
            buildTimer += Time.deltaTime * (1 + (boost / 100f));
            Structure otherStruct = currentBuild.GetComponent<Structure>();
            if (buildTimer >= otherStruct.buildTime) {
                FinishBuild();
            } else {
                structurePreview.fillAmount = buildTimer / otherStruct.buildTime;
            }
        }

        if (isFocus) {
            Alpha = 1f;
            statSummary.text = Structure.StatSummary;
        } else {
            Alpha = PlanetGrid.UNFOCUS_ALPHA;
        }
    }

    /// <summary>
    /// Starts building prefab without charging any money; PlanetGrid.OnClick deducts the cost
    /// itself. The preview image fills from 0 with the new sprite, and an empty tile also shows
    /// that sprite in its main image. A buildTime of 0, or instant, finishes the build within this
    /// call.
    /// </summary>
    public void BuildStructure(GameObject prefab, bool instant = false) {
        Structure otherStruct = prefab.GetComponent<Structure>();
        if (otherStruct == null) {
            throw new System.Exception("Build must have structure component.");
        }
        if (otherStruct.buildSound != null) {
            AudioSource.PlayClipAtPoint(otherStruct.buildSound, this.transform.position);
        }
        Debug.Log("Building " + prefab);
        currentBuild = prefab;
        buildTimer = 0;
        structurePreview.fillAmount = 0;
        structurePreview.sprite = otherStruct.structureImageHex;
        if (Structure is EmptyStructure) {
            structureImage.sprite = otherStruct.structureImageHex;
        }
        structurePreview.color = GameData.Instance.buildBackgroundColor;
        structureImage.color = GameData.Instance.buildColor;

        if (otherStruct.buildTime == 0 || instant) {
            FinishBuild();
        }
    }

    /// <summary>
    /// Refunds the prefab's full cost whatever the progress. With no build in progress it only logs
    /// a warning.
    /// </summary>
    public void CancelBuild() {
        if (currentBuild == null) {
            Debug.LogWarning("No build to cancel");
            return;
        }
        structurePreview.fillAmount = 0;
        // Only an empty tile took the incoming structure's sprite; every tile drops the build tint.
        if (Structure is EmptyStructure) {
            structureImage.sprite = emptySprite;
        }
        structureImage.color = Color.white;
        buildTimer = 0;
        Structure otherStruct = currentBuild.GetComponent<Structure>();
        Planet.Instance.Money += otherStruct.cost;
        currentBuild = null;
    }
    
    /// <summary>
    /// Records the old structure's totalCost and missing health before destroying it. The new
    /// structure's totalCost becomes the old total plus its own cost. Its startHealth is its
    /// maxHealth minus that missing health, so an old structure at 80 of 100 upgraded to one with
    /// maxHealth 150 starts at 130.
    /// </summary>
    private void FinishBuild() {
        int oldTotalCost = 0;
        int missingHealth = 0;
        if (Structure) {
            oldTotalCost = Structure.totalCost;
            Health oldHealth = Structure.GetComponent<Health>();
            missingHealth = oldHealth.maxHealth - oldHealth.CurrentHealth;
        }
        if (structureInstance != null) {
            Destroy(structureInstance);
        }
        StructureInstance = Instantiate(currentBuild);
        StructureInstance.transform.parent = transform;
        StructureInstance.transform.localPosition = Vector3.zero;
        Structure otherStruct = structureInstance.GetComponent<Structure>();
        structurePreview.fillAmount = 0;
        structureImage.sprite = otherStruct.structureImageHex;
        structureImage.color = Color.white;
        Alpha = PlanetGrid.UNFOCUS_ALPHA;
        
        currentBuild = null;
        otherStruct.totalCost = oldTotalCost + otherStruct.cost;
        Health health = structureInstance.GetComponent<Health>();
        health.startHealth = health.maxHealth - missingHealth;

        Planet.Instance.AddStructure(otherStruct);
    }

    /// <summary>
    /// Looks the child Canvas up itself when Start has not cached its RectTransform yet.
    /// </summary>
    public override Vector2 Dimensions {
        get {
            if (rectTransform == null) {
                GameObject canvasObj = transform.Find("Canvas").gameObject;
                if (canvasObj != null) {
                    rectTransform = canvasObj.GetComponent<RectTransform>();
                }
            }
            return new Vector2(rectTransform.rect.width, rectTransform.rect.height);
        }
    }

    public override void __UpdatePresentation(bool forceUpdate) {
    }

    public override void SetAngle(float angle) {
        background.rectTransform.eulerAngles = new Vector3(0,0,angle);
    }

    /// <summary>
    /// Adds to the background's current z angle, so 30 plus 60 gives 90. SetAngle above overwrites
    /// it.
    /// </summary>
    public override void AddAngle(float angle) {
        background.rectTransform.eulerAngles = new Vector3(0, 0, background.rectTransform.eulerAngles.z + angle);
    }
}
