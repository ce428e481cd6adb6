/*
 * The logo scene's script: shows the logo for showTime seconds, then tells updateService that the logo
 * is done (the game scene loads once the update is done too). isChinaVersionAudit marks a build for the
 * Chinese store review, which shows the review text in the menu; this build is not one.
 */
using System.Collections;
using UnityEngine;

public class LogoShow : MonoBehaviour
{
    public static bool isChinaVersionAudit = false;
    public float showTime = 2f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(showTime);
        updateService.LogoShowComplet = true;
    }
}
