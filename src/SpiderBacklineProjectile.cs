/*
 * Throws a projectile along an arc to a random x between 7.3 and 7.6 at its current height, while
 * a separate shadow slides along beneath it. When the shadow arrives, the sprite drops to ground
 * height, the animator and the built-in shadow switch on, and the moving shadow is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class SpiderBacklineProjectile : MonoBehaviour
{

    [SerializeField] private float jumpPower;
    [SerializeField] private float duration;
    [SerializeField] private Transform spriteTransform;
    [SerializeField] private GameObject shadow;
    [SerializeField] private GameObject ogShadow;
    [SerializeField] private float[] rotations;

    private GameObject sha;


    // Start is called before the first frame update
    void Start()
    {
        Vector2 endPosition = new Vector2(Random.Range(7.3f, 7.6f), transform.position.y);
        float distance = Vector2.Distance(transform.position, endPosition);
        // The upper bound is exclusive, so the index is 0 to 5 and rotations needs at least six
        // entries.
        int rotationSelect = Random.Range(0, 6);
        Sequence animationSequence = DOTween.Sequence();
        // Arc height and flight time both scale with distance: 10 units gives a height of 3 and a
        // time of 2.65 s.
        animationSequence.Append(transform.DOJump(endPosition, distance * 0.3f, 1, distance * 0.265f, false).SetEase(Ease.Linear));
        animationSequence.Join(transform.DORotate(new Vector3(0f, 0f, rotations[rotationSelect]), distance * 0.265f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        sha = Instantiate(shadow, transform.position, Quaternion.identity);
        sha.transform.DOMoveX(endPosition.x, distance * 0.265f, false).SetEase(Ease.Linear).OnComplete(DestroyShadow);
    }

    private void DestroyShadow()
    {
        spriteTransform.position = new Vector2(spriteTransform.position.x, -0.1017f);
        GetComponent<Animator>().enabled = true;
        ogShadow.GetComponent<SpriteRenderer>().enabled = true;
        Destroy(sha);
    }

    // Update is called once per frame
    void Update()
    {
        // The collider stays off until the projectile passes x 7.4.
        if(transform.position.x > 7.4f)
        {
            GetComponent<CapsuleCollider2D>().enabled = true;
        }
    }
}
