/*
 * Floating score pop-up. show sets the number and tints the cup and the text, then Update drifts
 * the object upward at moveX units per second and fades it linearly over animTime before returning
 * it to ObjectPool.
 */
using UnityEngine;

public class scoreTips : MonoBehaviour
{
    public SpriteRenderer cup;

    public TextMesh text;

    public Color blue;

    public Color yellow;

    bool isPlay;

    public float moveX = 10;
    public float animTime = 0.5f;

    float currentTime;

    // Use this for initialization
    void Start()
    {
        
    }

    public void show(Color l_color,int score)
    {
        isPlay = true;
        currentTime = animTime;
        text.text = score.ToString();
        // Only exact Color.blue or Color.yellow map to the inspector-set colors; any other input
        // shows white.
        if(l_color == Color.blue)
        {
            cup.color = blue;
            text.color = blue;
        }
        else if(l_color == Color.yellow)
        {
            cup.color = yellow;
            text.color = yellow; 
        }
        else
        {
            cup.color = Color.white;
            text.color = Color.white;
        }
        text.GetComponent<MeshRenderer>().sortingOrder = 1001;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlay)
        {
            currentTime -= Time.deltaTime;
            transform.position += new Vector3(0,moveX * Time.deltaTime,0);
            Color c = cup.color;
            // Alpha is the fraction of time left. With animTime 0.5 and 0.2 s left it is 0.4. The
            // cup's RGB is copied to the text as well.
            c.a = currentTime / animTime;
            cup.color = c;
            text.color = c;
            if (currentTime <= 0)
            {
                currentTime = 0;
                isPlay = false;
                // The object goes back to the pool instead of being destroyed, so show must set
                // every field again on reuse.
                ObjectPool.instance.destroy_usePool(gameObject);
            }
        }
    }
}
