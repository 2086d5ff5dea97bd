/*
 * Moves a 2D character by keyboard once the PutItem on the same object reports it placed, and
 * feeds the input to animator parameters. Update reads the axes into the shared movement field and
 * spends item counts. FixedUpdate then turns that field into velocity and clamps the position
 * inside the camera view. J and K spawn the banana-peel and barrel prefabs just ahead of the
 * character while counts remain. The counts start at the max fields and are read by other scripts
 * through the two getters.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public float moveSpeed = 5f;        // 이동 속도
    public int maxBananas = 3;          // 최대 바나나 개수
    public int maxBarrels = 3;          // 최대 바렐 개수

    private Rigidbody2D rb;
    private Animator animator;
    private Vector2 movement;
    private int currentBananas;         // 현재 남은 바나나 개수
    private int currentBarrels;         // 현재 남은 바렐 개수

    public GameObject bananaPeelPrefab; // 바나나 껍질 프리팹
    public GameObject barrelPrefab;     // 바렐 프리팹

    // PutItem 스크립트 참조
    private PutItem putItemScript;

    // 카메라 참조
    private Camera mainCamera;

    /// <summary>
    /// The counts are filled here so they already hold their maximums when Start logs them.
    /// </summary>
    private void Awake() {
        // 게임 시작 시 간보의 최대 개수로 초기화
        currentBananas = maxBananas;
        currentBarrels = maxBarrels;
        Debug.Log($"Initialized: Bananas = {currentBananas}, Barrels = {currentBarrels}");
    }

    private void Start() {
        // 필요한 컴포넌트 초기화
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        putItemScript = GetComponent<PutItem>(); // PutItem 스크립트 가져오기
        mainCamera = Camera.main; // 메인 카메라 가져오기

        Debug.Log($"PlayerController Start: Bananas = {currentBananas}, Barrels = {currentBarrels}");

        // 컴포넌트 유효성 확인
        if (rb == null) {
            Debug.LogError("Rigidbody2D component is missing! Please add it to the GameObject.");
        }

        if (animator == null) {
            Debug.LogError("Animator component is missing! Please add it to the GameObject.");
        }

        if (putItemScript == null) {
            Debug.LogError("PutItem script is missing! Ensure it's attached to the same GameObject.");
        }

        if (mainCamera == null) {
            Debug.LogError("Main camera is not found in the scene!");
        }
    }

    private void Update() {
        // PutItem 스크립트의 isPlaced 상태 확인
        if (putItemScript != null && !putItemScript.isPlaced) {
            // 캐릭터가 배치되지 않았다면 이동 비활성화
            if (animator != null) {
                // Parameters are zeroed so the animator shows an idle pose while the character
                // waits to be dropped on an exit.
                animator.SetFloat("MoveX", 0);
                animator.SetFloat("MoveY", 0);
                animator.SetFloat("Speed", 0);
            }
            return; // 배치되지 않은 경우 이동하지 않음
        }

        // 입력 감지
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        // Animator에 이동 데이터 전달
        if (animator != null) {
            animator.SetFloat("MoveX", movement.x);
            animator.SetFloat("MoveY", movement.y);
            animator.SetFloat("Speed", movement.magnitude);

            // 캐릭터가 멈추었을 경우 MoveX와 MoveY를 초기화
            if (movement.magnitude == 0) {
                animator.SetFloat("MoveX", 0);
                animator.SetFloat("MoveY", 0);
            }
        }

        // 바나나 껍질 사용 (J 키)
        if (Input.GetKeyDown(KeyCode.J) && currentBananas > 0) {
            DeployTool(bananaPeelPrefab);
            currentBananas--;
            Debug.Log($"Banana Peel Deployed. Remaining: {currentBananas}");
        }

        // 바렐 사용 (K 키)
        if (Input.GetKeyDown(KeyCode.K) && currentBarrels > 0) {
            DeployTool(barrelPrefab);
            currentBarrels--;
            Debug.Log($"Barrel Deployed. Remaining: {currentBarrels}");
        }
    }

    private void FixedUpdate() {
        // PutItem의 isPlaced 상태 확인
        if (putItemScript != null && putItemScript.isPlaced && rb != null) {
            // 일반 이동
            rb.velocity = movement.normalized * moveSpeed;

            // 카메라 범위 제한
            transform.position = ClampPositionToCameraBounds(transform.position);
        } else if (rb != null) {
            // 배치되지 않았으면 이동 중지
            rb.velocity = Vector2.zero;
        }
    }

    // 캐릭터 위치를 카메라 범위로 제한하는 함수
    private Vector3 ClampPositionToCameraBounds(Vector3 position) {
        if (mainCamera == null) {
            return position; // 카메라 참조가 없으면 제한 없이 반환
        }

        // 카메라의 ViewPort 경계에서 월드 좌표로 변환
        Vector3 camMin = mainCamera.ViewportToWorldPoint(new Vector3(0, 0, mainCamera.transform.position.z)); // 왼쪽 하단
        Vector3 camMax = mainCamera.ViewportToWorldPoint(new Vector3(1, 1, mainCamera.transform.position.z)); // 오른쪽 상단

        // The limit sits 5 world units inside each edge, or a quarter of the view's shorter side if
        // that is less, so half the view stays open; for a view spanning x from -20 to 20 and y
        // from -10 to 10, x may range from -15 to 15 and y from -5 to 5.
        float buffer = Mathf.Min(5f, (camMax.x - camMin.x) / 4, (camMax.y - camMin.y) / 4); // 버퍼 범위 추가
        camMin.x += buffer;
        camMin.y += buffer;
        camMax.x -= buffer;
        camMax.y -= buffer;

        // 캐릭터 위치를 카메라 범위 내로 제한
        position.x = Mathf.Clamp(position.x, camMin.x, camMax.x);
        position.y = Mathf.Clamp(position.y, camMin.y, camMax.y);

        return position;
    }

    private void DeployTool(GameObject toolPrefab) {
        if (toolPrefab != null) {
            // 캐릭터 바로 앞에 도구 배치
            Vector3 spawnPosition = transform.position + new Vector3(movement.x, movement.y, 0).normalized;
            Instantiate(toolPrefab, spawnPosition, Quaternion.identity);
        }
    }

    // UI 또는 다른 스크립트에서 사용할 수 있도록 public 메서드 추가
    public int GetRemainingBananas() {
        return currentBananas;
    }

    public int GetRemainingBarrels() {
        return currentBarrels;
    }
}
