/*
 * Test hookup in which clicking the object's Button switches its effect on with callback, as a
 * collection member would on a user click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ExpressButtonEffect))]
public class ExpressButtonEffectTest : MonoBehaviour
{
    private ExpressButtonEffect effect;
    // Use this for initialization
    void Awake()
    {
        effect = GetComponent<ExpressButtonEffect>();

        gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            effect.SetEffectActive(true, true);
        });
    }
}
