/*
 * Drives a physics-based runner: FixedUpdate refreshes grounding, pushes the Rigidbody2D with a
 * target speed that ramps toward a cap, and switches looping slide and in-air sounds, while Update
 * feeds animators and counts down the temporary cap and speed boost. Other components steer it
 * through public calls such as jump, stumble, spin and the boost and slowdown methods, and
 * startRunning must be called before any propulsion happens. Start records the ground collider's
 * layer and runs initialize, which finds or adds the Rigidbody2D that most methods use.
 */
using UnityEngine;

public class RunningCharacterController : MonoBehaviour {
	[SerializeField]
	protected Animator m_animator;

	[Header("Ground Checking")]
	[SerializeField]
	protected Collider2D m_groundCollider;
	[SerializeField]
	private Collider2D m_groundChecker;
	[SerializeField]
	protected Transform m_centerOfMass;
	[SerializeField]
	protected Transform m_bottomPosition;

	[Header("Visual Effects")]
	[SerializeField]
	private Animator m_dustAnimator;
	[SerializeField]
	private Transform m_speedBoostPosition;
	[SerializeField]
	protected Transform m_trailRendererPosition;

	[SerializeField]
	private Constants.CharacterIds m_characterID = Constants.CharacterIds.CHARID_NONE;
	[SerializeField]
	private float m_acceleration = 50.0f;
	[SerializeField]
	protected float m_defaultMaxSpeed = 50.0f;
	[SerializeField]
	private float m_defaultMinSpeed = 10.0f;
	[SerializeField]
	private float m_angleAdjustSpeed = 30.0f;
	[SerializeField]
	private float m_stumbleThreshold = 75.0f;
	[SerializeField]
	protected float m_jumpDistance = 10.0f;
	
	[SerializeField]
	protected LayerMask m_groundLayer = (LayerMask)0;
	[SerializeField]
	private float m_trailRendererWidth = 1.0f;

	/// <summary>
	/// Written only by checkIfGrounded during running fixed steps; starts true.
	/// </summary>
	private bool m_isGrounded = true;
	/// <summary>
	/// True only for the fixed step in which the character goes from airborne to grounded.
	/// </summary>
	private bool m_hasLanded = false;
	/// <summary>
	/// Blocks a second jump until onUpdate sees the body falling.
	/// </summary>
	private bool m_isJumping = false;

	private bool m_ignoreObstacles = false;

	/// <summary>
	/// Force magnitude handleSpeed applies each step; it ramps toward the current cap rather than
	/// jumping to it.
	/// </summary>
	private float m_targetSpeed = 0.0f;
	private float m_maxSpeed = 0.0f;
	/// <summary>
	/// Horizontal speed measured from position change per fixed step, not read from the rigidbody;
	/// negative when moving left.
	/// </summary>
	private float m_actualSpeed = 0.0f;
	protected float m_lastXPosition = 0.0f;

	/// <summary>
	/// While set, m_tempMaxSpeed replaces the cap in handleSpeed until m_tempMaxSpeedDuration runs
	/// out in handleTimers.
	/// </summary>
	private bool m_maxSpeedIsTemporary = false;
	private float m_tempMaxSpeed = 0.0f;
	private float m_tempMaxSpeedDuration = 0.0f;

	/// <summary>
	/// A paused boost keeps its amount and remaining time but adds no speed, ignores no obstacles
	/// and shows no effects.
	/// </summary>
	private bool m_speedBoostOn = false;
	private bool m_speedBoostPaused = false;
	private float m_speedBoost = 0.0f;
	private float m_tempSpeedBoostDuration = 0.0f;
	
	protected bool m_hasStumbled = false;

	private bool m_protectLandings = false;

	private bool m_isRunning = false;

	[Header("Sound Effects")]
	[SerializeField]
	protected Sfx m_sfxJump = Sfx.NONE;
	[SerializeField]
	protected Sfx m_sfxSlide = Sfx.NONE;
	[SerializeField]
	protected Sfx m_sfxInAir = Sfx.NONE;
	[SerializeField]
	protected Sfx m_sfxLanding = Sfx.NONE;
	private bool m_sFXEnabled = false;
	
	protected Rigidbody2D m_rb;

	/// <summary>
	/// Ground collider layer captured in Start and restored by resetColliderLayer.
	/// </summary>
	protected int m_oldLayer;

	/// <summary>
	/// Set by spin so handleRotation leaves rotation alone; cleared at the end of each running
	/// fixed step.
	/// </summary>
	private bool m_manualRotation = false;

	#region Properties
	public Constants.CharacterIds id {
		get {
			return m_characterID;
		}
	}

	public virtual bool isGrounded {
		get {
			return m_isGrounded;
		}
	}
	
	public bool hasLanded {
		get {
			return m_hasLanded;
		}
	}

	public bool hasStumbled {
		get {
			return m_hasStumbled;
		}
	}

	public float speed {
		get {
			return m_actualSpeed;
		}
	}

	public float targetSpeed {
		get {
			return m_targetSpeed;
		}
	}

	public float maxSpeed {
		get {
			return m_maxSpeed;
		}
	}

	public virtual bool speedBoostOn {
		get {
			return m_speedBoostOn;
		}
	}
	
	public float speedBoostAdditionalSpeed {
		get {
			return m_speedBoost;
		}
	}

	public float speedBoostTimeRemaining {
		get {
			return m_tempSpeedBoostDuration;
		}
	}

	/// <summary>
	/// Obstacles are ignored while the flag is set or a boost is running and not paused.
	/// </summary>
	public virtual bool ignoreObstacles {
		get {
			return m_ignoreObstacles || (m_speedBoostOn && !m_speedBoostPaused);
		}
	}

	public virtual bool protectLandings {
		get {
			return m_protectLandings;
		}
	}

	public Vector3 bottomPosition {
		get {
			return m_bottomPosition.localPosition;
		}	
	}

	public Transform speedBoostTransform {
		get {
			return m_speedBoostPosition;
		}
	}

	public Transform motionTrailTransform {
		get {
			return m_trailRendererPosition;
		}
	}

	public float motionTrailWidth {
		get {
			return m_trailRendererWidth;
		}
	}

	public bool sfxEnabled {
		get {
			return m_sFXEnabled;
		}
	}

	public float defaultMaxSpeed {
		get {
			return m_defaultMaxSpeed;
		}
	}

	public float stumbleThreshold {
		get {
			return m_stumbleThreshold;
		}
	}
	#endregion Properties

	public void startRunning() {
		m_isRunning = true;
	}

	public void stopRunning() {
		m_isRunning = false;
		m_targetSpeed = 0.0f;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}

	/// <summary>
	/// Sound stays off when no AudioManager exists at call time.
	/// </summary>
	public void enableSFX() {
		if (null == AudioManager.getInstance()) {
			return;
		}

		m_sFXEnabled = true;
	}

	public void disableSFX() {
		m_sFXEnabled = false;
		if (null != AudioManager.getInstance()) {
			if (m_sfxSlide != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxSlide)) {
				AudioManager.getInstance().stopSfx(m_sfxSlide);
			}
			if (m_sfxInAir != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxInAir)) {
				AudioManager.getInstance().stopSfx(m_sfxInAir);
			}
		}
	}

	public void enableRigidbody() {
		if (null == m_rb) {
			return;
		}

		m_rb.isKinematic = false;
	}

	/// <summary>
	/// A kinematic body stops responding to forces; p_resetVelocity also clears linear and angular
	/// motion.
	/// </summary>
	public void disableRigidbody(bool p_resetVelocity) {
		if (null == m_rb) {
			return;
		}

		m_rb.isKinematic = true;
		if (p_resetVelocity) {
			m_rb.velocity = Vector2.zero;
			m_rb.angularVelocity = 0.0f;
		}
	}

	public virtual void setIgnoreObstacles(bool p_flag) {
		m_ignoreObstacles = p_flag;
	}

	public virtual void setProtectLandings(bool p_flag) {
		m_protectLandings = p_flag;
	}

	public void setTargetSpeed(float p_targetSpeed) {
		m_targetSpeed = p_targetSpeed;
	}

	public virtual void onTouchLandslide() {
		DriverCharacter driverCharacter = GetComponent<DriverCharacter>();
		if (null != driverCharacter) {
			driverCharacter.detachAll();
		}
		m_animator.SetTrigger("Detach");
		// Stumble rights the character before stopRunning zeroes its velocity and target speed.
		stumble(Vector2.up);
		stopRunning();
	}

	public virtual void onGroundHit(Vector2 p_upVector) {
		// Halves spin on each ground contact below the stumble threshold, damping rotation over
		// successive hits.
		m_rb.angularVelocity *= 0.5f;
	}
	
	public virtual void stumble(Vector2 p_upVector) {
		// Only an up vector with positive y is used; e.g. (0.6, 0.8) is kept while (1, 0) gives
		// world up.
		if (p_upVector.y > 0.0f) {
			transform.up = p_upVector;
		}
		else {
			transform.up = Vector3.up;
		}

		m_targetSpeed = 0.0f;

		Vector2 newVelocity = new Vector2(0.0f, 0.0f);
		// Horizontal motion is dropped and only downward vertical speed kept, so a mid-air stumble
		// still falls but stops rising.
		if (m_rb.velocity.y < 0.0f) {
			newVelocity.y = m_rb.velocity.y;
		}
		m_rb.velocity = newVelocity;
		m_rb.angularVelocity = 0.0f;

		deactivateSpeedBoost();
	}
	
	public void jump(float p_distance, bool p_useTransform) {
		if (m_isJumping) {
			return;
		}

		if (p_useTransform) {
			// An impulse of mass times distance changes velocity by p_distance, along the body's
			// own up with p_useTransform or world up otherwise.
			m_rb.AddRelativeForce(Vector2.up * m_rb.mass * p_distance, ForceMode2D.Impulse);
		}
		else {
			m_rb.AddForce(Vector2.up * m_rb.mass * p_distance, ForceMode2D.Impulse);
		}

		if (null != AudioManager.getInstance() && m_sfxJump != Sfx.NONE) {
			AudioManager.getInstance().playSfx(m_sfxJump);
		}
		
		m_isJumping = true;
	}

	public void jump(bool p_useTransform) {
		jump(m_jumpDistance, p_useTransform);
	}

	public void spin(float p_spinAmount) {
		// Adds p_spinAmount degrees to the body's rotation through MoveRotation and marks the
		// rotation as manual.
		m_manualRotation = true;
		m_rb.MoveRotation(m_rb.rotation + p_spinAmount);
	}

	public void setVelocity(Vector2 p_velocity) {
		m_rb.velocity = p_velocity;
	}

	public void setMaxSpeed(float p_newSpeed) {
		m_maxSpeed = p_newSpeed;
	}

	public void addMaxSpeed(float p_speedToAdd) {
		m_maxSpeed += p_speedToAdd;
	}
	
	public void setColliderLayer(int newLayer) {//Used during gem surfing to prevent obstacles
		m_groundCollider.gameObject.layer = newLayer;
	}
	
	public void resetColliderLayer() {
		m_groundCollider.gameObject.layer = m_oldLayer;
	}
	
	public void activateSpeedBoost(float p_additionalSpeed, float p_duration) {
		m_speedBoost = p_additionalSpeed;
		m_tempSpeedBoostDuration = p_duration;

		// The boost amount replaces any earlier one, but target speed gains it on top of what it
		// holds, e.g. target 40 with boost 20 becomes 60.
		m_targetSpeed += m_speedBoost;
		m_speedBoostOn = true;

		if (!m_speedBoostPaused) {
			if (null != VfxManager.instance) {
				VfxManager.instance.activateSpeedBoost(transform, speedBoostTransform.localPosition.magnitude);
			}
			if (m_sFXEnabled && null != AudioManager.getInstance() && !AudioManager.getInstance().isSfxPlaying(Sfx.SE_ACTIVE_SPEEDBOOST)) {
				AudioManager.getInstance().playSfx(Sfx.SE_ACTIVE_SPEEDBOOST, true);
			}
		}
	}

	public void activateDirectionalSpeedBoost(Vector3 p_direction, float p_additionalSpeed, float p_duration) {
		activateSpeedBoost(p_additionalSpeed, p_duration);
		if (!m_speedBoostPaused) {
			// Velocity is set to the direction times the new target speed, then an impulse of mass
			// times that vector adds the same vector to it again.
			Vector2 force = p_direction * m_targetSpeed;
			m_rb.velocity = force;
			m_rb.AddForce(force * m_rb.mass, ForceMode2D.Impulse);
		}
	}

	public void pauseSpeedBoost() {
		// Amount and remaining time are kept so unpauseSpeedBoost can resume the boost.
		m_speedBoostPaused = true;
		if (m_sFXEnabled && null != AudioManager.getInstance() && AudioManager.getInstance().isSfxPlaying(Sfx.SE_ACTIVE_SPEEDBOOST)) {
			AudioManager.getInstance().stopSfx(Sfx.SE_ACTIVE_SPEEDBOOST);
		}
		if (null != VfxManager.instance) {
			VfxManager.instance.deactivateSpeedBoost();
		}
	}

	public void unpauseSpeedBoost() {
		m_speedBoostPaused = false;
		if (m_speedBoostOn) {
			if (null != VfxManager.instance) {
				VfxManager.instance.activateSpeedBoost(transform, speedBoostTransform.localPosition.magnitude);
			}
			if (m_sFXEnabled && null != AudioManager.getInstance() && !AudioManager.getInstance().isSfxPlaying(Sfx.SE_ACTIVE_SPEEDBOOST)) {
				AudioManager.getInstance().playSfx(Sfx.SE_ACTIVE_SPEEDBOOST, true);
			}
		}
	}

	public void deactivateSpeedBoost() {
		m_tempSpeedBoostDuration = 0.0f;
		m_speedBoost = 0.0f;
		m_speedBoostOn = false;

		if (null != VfxManager.instance) {
			VfxManager.instance.deactivateSpeedBoost();
		}

		if (m_sFXEnabled && null != AudioManager.getInstance() && AudioManager.getInstance().isSfxPlaying(Sfx.SE_ACTIVE_SPEEDBOOST)) {
			AudioManager.getInstance().stopSfx(Sfx.SE_ACTIVE_SPEEDBOOST);
		}
	}

	public void beginSlowdown(float p_percentage, float p_duration, bool p_overridePrevious) {
		// Caps speed at a fraction of the current max: max 50 with p_percentage 0.2 gives a
		// temporary cap of 40.
		setTempMaxSpeed(m_maxSpeed * (1.0f - p_percentage), p_duration, p_overridePrevious);
	}

	public void setTempMaxSpeed(float p_newMaxSpeed, float p_duration, bool p_overridePrevious) {
		// An active temporary cap wins unless p_overridePrevious is set.
		if (m_maxSpeedIsTemporary && !p_overridePrevious) {
			return;
		}

		m_maxSpeedIsTemporary = true;
		m_tempMaxSpeed = p_newMaxSpeed;
		m_tempMaxSpeedDuration = p_duration;
	}
	
	public virtual void resetCharacter() {
		m_targetSpeed = 0.0f;
		// Restores the default cap and re-enables physics, leaving any temporary cap or boost
		// running.
		setMaxSpeed(m_defaultMaxSpeed);
		enableRigidbody();
	}

	public virtual void teleport(Vector3 p_offset) {
		transform.position += p_offset;
		// Moving m_lastXPosition along with the character keeps the jump from being measured as
		// speed on the next fixed step.
		m_lastXPosition = transform.position.x;
	}

	protected virtual void initialize() {
		if (null == m_rb) {
			// The body is looked up once; if none exists one is added with auto mass, and the
			// center of mass is applied only on that first lookup.
			m_rb = GetComponent<Rigidbody2D>();
			if (null == m_rb) {
				m_rb = gameObject.AddComponent<Rigidbody2D>();
				m_rb.useAutoMass = true;
			}
			if (null != m_centerOfMass) {
				m_rb.centerOfMass = m_centerOfMass.localPosition;
			}
		}
		
		m_targetSpeed = 0.0f;
		setMaxSpeed(m_defaultMaxSpeed);
		m_lastXPosition = transform.position.x;
	}

	protected virtual void handleTimers() {
		/* handle temporary max speed, if needed */
		if (m_maxSpeedIsTemporary) {
			// Counted in Update with Time.deltaTime, so timers run in frame time even though speed
			// is handled in fixed steps.
			m_tempMaxSpeedDuration -= Time.deltaTime;
			if (m_tempMaxSpeedDuration <= 0.0f) {
				m_tempMaxSpeedDuration = 0.0f;
				m_maxSpeedIsTemporary = false;
			}
		}
		
		/* handle temporary speed boost, if applicable */
		if (m_speedBoostOn && !m_speedBoostPaused) {
			// A paused boost does not count down.
			m_tempSpeedBoostDuration -= Time.deltaTime;
			if (m_tempSpeedBoostDuration <= 0.0f) {
				deactivateSpeedBoost();
			}
		}
	}

	protected virtual void handleAnimations() {
		m_animator.SetBool("Is Grounded", isGrounded);
	}
	
	protected virtual void handleEffects() {
		if (m_dustAnimator != null) {
			if (m_isRunning) {
				m_dustAnimator.SetBool("Is Grounded", m_isGrounded);
				m_dustAnimator.SetFloat("Speed", m_actualSpeed);
			}
			else {
				m_dustAnimator.SetBool("Is Grounded", false);
			}
		}
	}

	protected virtual void onUpdate() {
		handleAnimations();
		handleEffects();
		handleTimers();

		// Falling marks the end of a jump and allows the next one.
		if (m_rb.velocity.y < 0.0f) {
			m_isJumping = false;
		}
	}

	protected virtual void handleSpeed() {
		if (m_hasStumbled) {
			return;
		}
		
		float actualMaxSpeed = m_maxSpeed;
		Vector2 forceToApply = Vector2.zero;
		float actualDrag = 0.25f;

		// A temporary cap overrides the boost; otherwise an unpaused boost raises the cap by its
		// amount.
		if (m_maxSpeedIsTemporary) {
			actualMaxSpeed = m_tempMaxSpeed;
		}
		else if (!m_speedBoostPaused) {
			actualMaxSpeed += m_speedBoost;
		}

		/* set target speed to max speed we're targeting */
		if (isGrounded || (m_speedBoostOn && !m_speedBoostPaused)) {
			// With fixedDeltaTime 0.02 and acceleration 50 the step is 1: target 52 over cap 50
			// drops to 51, 50.5 snaps to 50, and 49.5 rises to 50.5, to be clamped on the next
			// step.
			float diff = Time.fixedDeltaTime * m_acceleration;
			if (m_targetSpeed > (actualMaxSpeed + diff)) {
				m_targetSpeed -= diff;
			}
			else if (m_targetSpeed > actualMaxSpeed) {
				m_targetSpeed = actualMaxSpeed;
			}
			else {
				m_targetSpeed += diff;
			}

			forceToApply = new Vector2(m_rb.mass * m_targetSpeed, 0.0f);
			if (!m_speedBoostOn || m_speedBoostPaused) {
				// Normal running pushes along the body's own x axis; an active boost pushes along
				// world x instead.
				m_rb.AddRelativeForce(forceToApply);
			}
			else {
				m_rb.AddForce(forceToApply);
			}

			/* we calculate drag differently based on the 
			 * speed multiplier if there is one 
			 */

			actualDrag = m_actualSpeed / m_maxSpeed;
			// Drag follows measured speed relative to the base cap, e.g. 25 over 50 gives 0.5.
			m_rb.drag = actualDrag;
		}
		else {
			/* if we're in the air, bring down the target speed */
			if (m_targetSpeed <= m_defaultMinSpeed) {
				// In the air target speed falls by one step per fixed update down to
				// m_defaultMinSpeed, with a fixed drag of 0.25.
				m_targetSpeed = m_defaultMinSpeed;
			}
			else {
				float diff = Time.fixedDeltaTime * m_acceleration;
				m_targetSpeed -= diff;
			}
			m_rb.drag = actualDrag;
		}
	}

	public void handleRotation() {
		if (m_manualRotation) { // a flag that gets activated when spin is called
			return;
		}
		else if (isGrounded) {
			// On the ground the body keeps its physical rotation.
			return;
		}

		/* rotate to the general direction of motion */
		Vector2 dirNorm = m_rb.velocity.normalized;
		Vector2 right = transform.right;

		// The angle is how far the right axis sits from the velocity direction; eulerAngles.z lies
		// in [0, 360), so values above 180 become their negative equivalent.
		float angle = Quaternion.FromToRotation(dirNorm, right).eulerAngles.z;
		if (angle > 180.0f) {
			angle -= 360.0f;
		}
		if (angle < -180.0f) {
			angle += 360.0f;
		}

		// Turns at most m_angleAdjustSpeed degrees per second: at 30 and a 0.02 step that is 0.6
		// degrees, and smaller gaps are closed exactly.
		float angleDiff = Time.fixedDeltaTime * m_angleAdjustSpeed;
		if (angle > angleDiff) {
			m_rb.MoveRotation(m_rb.rotation - angleDiff);
		}
		else if (angle < -angleDiff) {
			m_rb.MoveRotation(m_rb.rotation + angleDiff);
		}
		else {
			m_rb.MoveRotation(m_rb.rotation - angle);
		}
	}

	protected virtual void handleRunningSfx() {
		if (null == AudioManager.getInstance()) {
			return;
		}

		if (!m_sFXEnabled) {
			if (m_sfxSlide != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxSlide)) {
				AudioManager.getInstance().stopSfx(m_sfxSlide);
			}

			if (m_sfxInAir != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxInAir)) {
				AudioManager.getInstance().stopSfx(m_sfxInAir);
			}
			return;
		}

		// The landing sound plays once, on the step hasLanded is true.
		if (hasLanded) {
			if (m_sfxLanding != Sfx.NONE) {
				AudioManager.getInstance().playSfx(m_sfxLanding);
			}
		}

		// At most one loop plays: slide on the ground, in-air otherwise, and neither after a
		// stumble.
		if (!hasStumbled) {
			if (isGrounded) {
				if (m_sfxSlide != Sfx.NONE && !AudioManager.getInstance().isSfxPlaying(m_sfxSlide)) {
					AudioManager.getInstance().playSfx(m_sfxSlide, true);
				}
				if (m_sfxInAir != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxInAir)) {
					AudioManager.getInstance().stopSfx(m_sfxInAir);
				}
			}
			else {
				if (m_sfxInAir != Sfx.NONE && !AudioManager.getInstance().isSfxPlaying(m_sfxInAir)) {
					AudioManager.getInstance().playSfx(m_sfxInAir, true);
				}
				if (m_sfxSlide != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxSlide)) {
					AudioManager.getInstance().stopSfx(m_sfxSlide);
				}
			}
		}
		else {
			if (m_sfxSlide != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxSlide)) {
				AudioManager.getInstance().stopSfx(m_sfxSlide);
			}
			if (m_sfxInAir != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_sfxInAir)) {
				AudioManager.getInstance().stopSfx(m_sfxInAir);
			}
		}
	}

	protected virtual void onFixedUpdate() {
		if (m_isRunning) {
			// Holds whether the character was airborne before this step's check, so m_hasLanded
			// marks the step it touches down.
			bool hasStumbledLastFrame = !isGrounded;
			checkIfGrounded();
			m_hasLanded = hasStumbledLastFrame && isGrounded;

			handleSpeed();
			handleRunningSfx();
			m_manualRotation = false;
		}

		// Measured every fixed step even when not running, e.g. moving 1 unit in a 0.02 step gives
		// 50.
		float distanceTraveled = transform.position.x - m_lastXPosition;
		m_actualSpeed = distanceTraveled / Time.fixedDeltaTime;
		m_lastXPosition = transform.position.x;
	}
	
	private void Start () {
		if (null != m_groundCollider) {
			// Captured before setColliderLayer can change the layer.
			m_oldLayer = m_groundCollider.gameObject.layer;
		}

		initialize();
	}
	
	private void Update () {
		onUpdate();
	}
	
	private void FixedUpdate() {
		onFixedUpdate();
	}

	private void checkIfGrounded() {
		// Only the separate checker collider decides grounding, tested against the ground layer
		// mask.
		m_isGrounded = m_groundChecker.IsTouchingLayers((int)m_groundLayer);
	}
}
