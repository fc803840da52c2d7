/*
 * Interactable scene object. While the player is inside its 2D trigger, pressing Return or Z
 * starts the survey step named after the object. This happens only if a surveyManager is assigned
 * and no dialog, exit or backpack instance is open. Entering swaps in the BorderLight material and
 * shows the first child; leaving restores both.
 */
using UnityEngine;

public class SceneTrigger : MonoBehaviour
{
    private bool staying = false;

    private Material defaultMaterial;

    private Material borderLightMaterial;

    public AbstractSurveyManager surveyManager;

    void Awake()
    {
        defaultMaterial = transform.GetComponent<SpriteRenderer>().material;
        // Resources.Load returns the shared asset, so SetBorderLightMaterialBright changes the
        // glow for every trigger using it.
        borderLightMaterial = Resources.Load<Material>("Material/BorderLight");
    }

    public void SetBorderLightMaterialBright(float bright)
    {
        borderLightMaterial.SetFloat("_bright", bright);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Z))
        {
            if (staying && 
                surveyManager != null && 
                DialogBoxController.INSTANCE == null &&
                ExitController.INSTANCE == null &&
                BackpackController.INSTANCE == null)
            {
                surveyManager.StartStep(transform.name);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            staying = true;
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                // The material swap happens only when a child exists; objects without children
                // never glow.
                transform.GetComponent<SpriteRenderer>().material = borderLightMaterial;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            staying = false;
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetComponent<SpriteRenderer>().material = defaultMaterial;
            }
        }
    }
}
