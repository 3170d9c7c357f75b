using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// FPS камера/летучая камера для отладки
/// </summary>
public class FlyCamera : MonoBehaviour
{
    private bool isRotating;
    private float rotationY;
    private PhysicMaterial myMaterial;
    public LayerMask layerMaskDefault;
    public LayerMask layerMaskignoreColor;
    private bool isIgnoring;
    private Rigidbody rb;
    public bool isColliding = true;

    public float mainSpeed = 100.0f; // Regular speed
    public float shiftAdd = 250.0f; // Multiplied by how long shift is held.Basically a run speed
    public float mouseSensitivity = 5.0f; // How sensitivity it with the mouse

    // Startup
    void Start()
    {
        //выключить эффект
        PostProcessingBehaviour postProcessing = GetComponent < PostProcessingBehaviour>();

        // The profile is a shared asset, so this affects every camera that uses it.
        postProcessing.profile.motionBlur.enabled = false;


        // Pitch is kept negated, matching the -rotationY written back in RotationUpdate; 350 reads as -10.
        rotationY = -Mathf.DeltaAngle(0, transform.localEulerAngles.x);


        if (isColliding)
        {
            // Zero friction lets the camera slide along walls instead of sticking to them.
            myMaterial = new PhysicMaterial("ZeroFriction");
            // always zero friction
            myMaterial.dynamicFriction = 0f;
            myMaterial.staticFriction = 0f;
            // always zero bounce
            myMaterial.bounciness = 0f;
            // Multiply with 0 keeps friction at 0 whatever the other collider uses.
            myMaterial.frictionCombine = PhysicMaterialCombine.Multiply;
            myMaterial.bounceCombine = PhysicMaterialCombine.Average;
            gameObject.AddComponent<CapsuleCollider>();
            gameObject.GetComponent<CapsuleCollider>().radius = 1;
            gameObject.GetComponent<CapsuleCollider>().height = 1.68f;
            gameObject.GetComponent<CapsuleCollider>().material = myMaterial;
        }
        // Without a collider the camera flies through everything; it still moves by its rigidbody.
        rb = gameObject.AddComponent<Rigidbody>();
        // Without gravity the camera hovers and moves only by the velocity set in MoveUpdate.
        rb.useGravity = false;

    }

    void LateUpdate()
    {
        // Zeroing angular velocity keeps collisions from spinning the camera.
        rb.velocity = Vector3.Lerp(rb.velocity, Vector3.zero, Time.deltaTime * 5);
        rb.angularVelocity = Vector3.zero;

        RotationUpdate();
        MoveUpdate();
    }

    void RotationUpdate()
    {
        // Mouse look
        isRotating = Input.GetMouseButton(1); // When hold right mouse button
        if (isRotating)
        {
            CursorController.Instance.ChangeCursor(CursorController.CursorType.View);

            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * mouseSensitivity;
            rotationY += Input.GetAxis("Mouse Y") * mouseSensitivity;
            // Clamped to ±90 so the view cannot flip over the poles.
            rotationY = Mathf.Clamp(rotationY, -90, 90);

            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0f);
        }
    }
    void MoveUpdate()
    {
        // Keyboard commands
        Vector2 p = 
            new Vector2(Input.GetAxis("Horizontal"),//Считать подстановку
            Input.GetAxis("Vertical"));//Считать подстановку
        // Input length is capped at 1 so diagonals are not faster: (1,1) has length 1.414 and
        // becomes (0.707, 0.707). Analog input below 1 keeps its size.
        float globalDirSize = p.magnitude;//Максимальный размер хода
        if (globalDirSize > 1f)//Если больше единицы
        {
            globalDirSize = 1;
        }
        p = p.normalized * globalDirSize;//Получить новые данные с учетом скорости


        // Velocity is overwritten every frame, so horizontal movement stops as soon as input
        // stops.
        rb.velocity = transform.forward * p.y * mainSpeed + transform.right * p.x * mainSpeed;
        if (Input.GetKey(KeyCode.Q)) 
        { 
            // Vertical moves set the transform directly instead of going through the rigidbody
            // velocity.
            transform.position -= Vector3.up * Time.deltaTime * mainSpeed;
        }
        if (Input.GetKey(KeyCode.E))
        {
            transform.position += Vector3.up * Time.deltaTime  * mainSpeed;
        }
    }
}
