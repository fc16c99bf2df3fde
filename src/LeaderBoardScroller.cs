using UnityEngine;
using UnityEngine.UI;

// Clase que agrega contenido dentro del arco del leaderboard para que se quede infinito
public class LeaderBoardScroller : MonoBehaviour
{
    /// <summary>
    /// The previous frame's pointer position, updated at the end of Update, so each drag gives a
    /// per-frame delta.
    /// </summary>
    Vector3 lastPos = Vector3.zero;

    float inertiaDes = 1.5f;

    public Sprite pieceSprite;

    int pieces = 1;

    public GameObject arch;
    public GameObject container;

    float inertia;
    GameObject lastChild;
    RectTransform lastChildTrans;


    void Update()
    {
        //Calcular la inercia en base al arrastre vertical mientras mantenemos pulsado, y frenarla poco a poco al soltar.
        if (container.transform.childCount > 0)
        {
            lastChild = container.transform.GetChild(container.transform.childCount - 1).gameObject;
            lastChildTrans = lastChild.GetComponent<RectTransform>();
        }

        if (Input.GetMouseButton(0))
        {
            // A new press starts from where it lands, not from where the last one ended.
            if (Input.GetMouseButtonDown(0))
                lastPos = Input.mousePosition;
            // The value is old minus new, so dragging upward gives negative inertia. The move is
            // in pixels per frame and depends on frame rate.
            Vector2 diff = lastPos - Input.mousePosition;
            inertia = diff.y;
        }
        else
        {
            // Released inertia decays by 1.5 per frame and snaps to 0 within ±2. Example: 10, 8.5,
            // 7, 5.5, 4, 2.5, 1, then 0.
            if (inertia < 0)
            {
                inertia += inertiaDes;
            }
            else
                inertia -= inertiaDes;
            if (inertia <= 2 && inertia >= -2)
            {
                inertia = 0;
            }
        }


        // Scrolling needs more than four entries. Moving up stops once the last entry reaches
        // world y 150, and moving down stops below local y 0.
        if (container.transform.childCount > 4)
        {
            if (lastChildTrans.position.y < 150 && inertia > 0)
            {
                arch.transform.Translate(Vector3.up * inertia, Space.World);
                container.GetComponent<RectTransform>().Translate(Vector3.up * inertia, Space.World);
            }
            else if (inertia < 0)
            {
                if (arch.transform.localPosition.y >= 0)
                {
                    arch.transform.Translate(Vector3.up * inertia, Space.World);
                    container.GetComponent<RectTransform>().Translate(Vector3.up * inertia, Space.World);
                }
            }
        }
        //Crear una pieza nueva del arco cuando la anterior deja de cubrirlo
        if (arch.transform.localPosition.y > 380 + 1555 * (pieces - 1))
        {

            GameObject botPiece = new GameObject("BotPiece");

            botPiece.AddComponent<Image>().sprite = pieceSprite;
            botPiece.GetComponent<Image>().SetNativeSize();
            botPiece.transform.SetParent(arch.transform);
            botPiece.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, -2200 * pieces + 600 * (pieces - 1), 1.0f);
            botPiece.GetComponent<RectTransform>().localScale = new Vector3(1.25f, 1.25f, 1.0f);

            pieces += 1;

        }

        lastPos = Input.mousePosition;
    }
}
