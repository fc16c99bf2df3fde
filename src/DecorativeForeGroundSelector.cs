/*
 * Turns on the scene decorations named in two inspector lists by mapping each enum value to a
 * fixed child index. Front entries live under child 1 of this object and back entries under child
 * 0. The code only ever activates objects, so repeated entries have no extra effect, and objects
 * that are not listed keep whatever active state they already had.
 */
using System.Collections.Generic;
using UnityEngine;

//Esta clase es la encargada de activar la decoraci&oacute;n de fondo y delante indicada en las listas
public class DecorativeForeGroundSelector : MonoBehaviour
{
    public List<DecorativeBackType> backDecorationList;
    public List<DecorativeFrontType> frontDecorationList;

    /// <summary>
    /// The order of the two calls does not matter, because neither one deactivates anything.
    /// </summary>
    public void ActivateDesiredItems()
    {
        ActivateFrontOffers();
        ActivateBackOffers();
    }

    void ActivateFrontOffers()
    {
        // Front mapping under child 1: Onigiri 0, MedallionsV 1, ThunderLamp 2, TeaKettle 3,
        // RandomFood 4, MedallionsH 5, Trees 6, Katanas 7, Gong 8, FireLamp 9, TreeAndLamp 10,
        // PaperLampWhite 11, StoneLamps 12. Any value without a case is skipped. The children of
        // this object must keep this order.
        foreach (DecorativeFrontType decorationType in frontDecorationList)
        {
            switch (decorationType)
            {
                case DecorativeFrontType.Onigiri:
                    transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.MedallionsV:

                    transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.ThunderLamp:

                    transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.TeaKettle:

                    transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.RandomFood:

                    transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.MedallionsH:

                    transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.Trees:

                    transform.GetChild(1).GetChild(6).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.Katanas:

                    transform.GetChild(1).GetChild(7).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.Gong:

                    transform.GetChild(1).GetChild(8).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.FireLamp:

                    transform.GetChild(1).GetChild(9).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.TreeAndLamp:

                    transform.GetChild(1).GetChild(10).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.PaperLampWhite:

                    transform.GetChild(1).GetChild(11).gameObject.SetActive(true);
                    break;

                case DecorativeFrontType.StoneLamps:

                    transform.GetChild(1).GetChild(12).gameObject.SetActive(true);
                    break;
            }
        }
    }

    void ActivateBackOffers()
    {
        // Back mapping under child 0: MedallionsV 0, MedallionsH 1, PaperLampPink 2, PaperLampRed
        // 3. Any other value is skipped.
        foreach (DecorativeBackType decorationType in backDecorationList)
        {
            switch (decorationType)
            {
                case DecorativeBackType.MedallionsV:
                    transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    break;

                case DecorativeBackType.MedallionsH:

                    transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                    break;

                case DecorativeBackType.PaperLampPink:

                    transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                    break;

                case DecorativeBackType.PaperLampRed:

                    transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                    break;

            }
        }
    }
}
