using UnityEngine;

// Swims across the view in its direction and recycles itself past the far edge.
public class SmallFishController : CustomMonoBehaviour
{
    public enum MoveDirection
    {
        Left = -1,
        Right = 1
    }

    [Space]
    [SerializeField]
    private float speed = 2f;

    private MoveDirection moveDirection;

    public void Initialize(MoveDirection moveDirection)
    {
        this.moveDirection = moveDirection;

        // The sprite faces right; a left-swimming fish is mirrored.
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3((int) moveDirection * Mathf.Abs(scale.x), scale.y, scale.z);
    }

    private void Update()
    {
        int direction = (int) moveDirection;
        transform.position += new Vector3(direction * speed * Time.deltaTime, 0f);

        if (direction * transform.position.x > CameraHelper.CameraWidth / 2f + 5f)
        {
            Destroy();
        }
    }
}
