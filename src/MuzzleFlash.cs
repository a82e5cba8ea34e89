/*
 * Shows a muzzle flash briefly: Activate turns the flash object on and gives every renderer the
 * same random sprite from the set. It switches the flash off again after flashTime seconds; Start
 * hides it at first.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    public GameObject FlashMuzzle;
    public Sprite[] FlashSprites;
    public SpriteRenderer[] SpriteRenderers;

    public float flashTime;
    void Start()
    {
        Deactivate();
    }

    public void Activate()
    {
        FlashMuzzle.SetActive(true);
        // One index is shared by all renderers so the flash looks the same in each.
        var index = Random.Range(0, FlashSprites.Length);
        foreach (var spriteRenderer in SpriteRenderers)
        {
            spriteRenderer.sprite = FlashSprites[index];
        }
        Invoke("Deactivate", flashTime);
    }
    public void Deactivate()
    {
        FlashMuzzle.SetActive(false);
    }
}
