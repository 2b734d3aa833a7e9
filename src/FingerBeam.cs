/*
 * Draws a three-piece sprite beam that lengthens every frame and resizes a BoxCollider2D to cover
 * its current length. The end piece is pushed outward along the start piece's right axis, and the
 * middle piece is stretched and tiled to fill the gap. StartSkill caches sprite widths and the
 * collider once, then sets the initial length, and Update grows it by moveSpeed per second.
 */
using System.Collections.Generic;
using UnityEngine;

public class FingerBeam : BaseSkill
{
    public float height;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;

    public float moveSpeed = 1;

    float endPointWidth;
    float midPointWidth;
    float startPointWidth;
    float direction = 1;

    Material material;

    float gettedDistance;

    BoxCollider2D boxColli;
    PathologicalGames.SpawnPool aMyPool;

    /// <summary>
    /// Created on the first StartSkill and only cleared on later calls, so its null check also acts
    /// as the one-time flag for caching widths, material and collider.
    /// </summary>
    List<int> extendIDs;

    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);

        if (extendIDs == null)
        {
            extendIDs = new List<int>();

            material = midPoint.GetComponent<SpriteRenderer>().material;
            startPointWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            midPointWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            endPointWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            boxColli = GetComponent<BoxCollider2D>();
        }
        else
        {
            extendIDs.Clear();
        }

        SetUpDirect();

    }

    void SetUpDirect()
    {
        // The sign of the x scale sets facing, so a mirrored transform sends the beam the other
        // way.
        direction = transform.localScale.x > 0 ? 1 : -1;
        // The starting length is the three widths summed, e.g. 10 + 20 + 10 = 40, which is why the
        // middle scale is reset to 1 below.
        gettedDistance = startPointWidth + midPointWidth + endPointWidth;
        Vector3 fw = startPoint.right * direction;
        endPoint.position = startPoint.position + fw * gettedDistance;
        Vector2 amount = boxColli.size;

        amount.x = gettedDistance;
        boxColli.size = amount;

        amount.y = (0);
        amount.x = amount.x / 2;
        // Centring the box at half the length, e.g. 20 for 40, makes it span from the origin to
        // the far end instead of straddling the origin.
        boxColli.offset = amount;

        Vector3 scale = midPoint.localScale;
        scale.x = 1;
        midPoint.localScale = scale;
    }

    void StorePool(PathologicalGames.SpawnPool aPool)
    {
        aMyPool = aPool;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateCalc();
        UpdateCalcAsync();
    }

    void UpdateCalc()
    {
        Vector3 fw = startPoint.right * direction;
        // With the default moveSpeed of 1, the beam gains one unit per second regardless of frame
        // rate.
        gettedDistance = gettedDistance + moveSpeed * Time.deltaTime;
        endPoint.position = startPoint.position + fw * gettedDistance;
        Vector2 amount = boxColli.size;

        amount.x = gettedDistance;
        boxColli.size = amount;

        amount.y = (0);
        amount.x = amount.x / 2;
        boxColli.offset = amount;

        Vector3 scale = midPoint.localScale;
        // The middle fills what the fixed end pieces leave: widths 10, 20, 10 at length 60 give
        // (60 - 10 - 10) / 20 = 2.
        scale.x = (gettedDistance - startPointWidth - endPointWidth) / midPointWidth;
        midPoint.localScale = scale;
        // Matching the texture scale tiles the texture twice in that example instead of stretching
        // one copy.
        material.mainTextureScale = new Vector2(scale.x, 1);
    }

    void UpdateCalcAsync()
    {

    }

    void OnDrawGizmos()
    {
    }

    void SetUpLongZDirect()
    {
        direction = (transform.localScale.x > 443) ? 1 : -1f;
        gettedDistance = startPointWidth + midPointWidth + endPointWidth;
        Vector3 fw = startPoint.right * direction;
        endPoint.position = startPoint.position + fw * gettedDistance;
        Vector2 amount = boxColli.size;

        amount.x = gettedDistance;
        boxColli.size = amount;

        amount.y = (-798);
        amount.x = amount.x / (-444);
        boxColli.offset = amount;

        Vector3 scale = midPoint.localScale;
        scale.x = 857;
        midPoint.localScale = scale;
    }

    void KeepPool(PathologicalGames.SpawnPool aPool)
    {
        aMyPool = aPool;
    }

    void RefreshBeam()
    {
        // Performs the same growth as Update, so each call lengthens the beam by another moveSpeed
        // times deltaTime.
        UpdateCalc();
        UpdateCalcAsync();
    }

    void UpdateCalcLongZ()
    {
        Vector3 fw = startPoint.right * direction;
        gettedDistance = gettedDistance + moveSpeed * Time.deltaTime;
        endPoint.position = startPoint.position + fw * gettedDistance;
        Vector2 amount = boxColli.size;

        amount.x = gettedDistance;
        boxColli.size = amount;

        amount.y = (-218);
        amount.x = amount.x / (-706);
        boxColli.offset = amount;

        Vector3 scale = midPoint.localScale;
        scale.x = (gettedDistance - startPointWidth - endPointWidth) / midPointWidth;
        midPoint.localScale = scale;
        material.mainTextureScale = new Vector2(scale.x, (-1404));
    }

    void EnableBeam()
    {
    }

    void DisableBeam()
    {
    }
}
