/*
 * Shows the miss text from UILangLocalManager at sorting order 1001; Show animates alpha between 0
 * and 1 over 0.4 s while moving it 50 units up over 0.5 s, then returns it to the object pool.
 */
using UnityEngine;

public class MissTips : MonoBehaviour
{
    public TextMesh text;

    private void Start()
    {
        text.text = UILangLocalManager.GetText("miss");
        text.GetComponent<MeshRenderer>().sortingOrder = 1001;
    }

    public void Show()
    {
        AnimSystem.AlphaTo(gameObject, 0f, 1f, 0.4f, InteType.Default, RepeatType.Once, true, null);
        AnimSystem.Move(gameObject, transform.position + new Vector3(0, 50, 0), 0.5f, InteType.Default, false, (object[] obj) =>
        {
            ObjectPool.instance.destroy_usePool(gameObject);
        });
    }
}
