/*
 * Runs a worker unit as a small state machine driven by commands from its Selectable. A right
 * click on open ground walks it there; a click on a resource or build site reserves a nearby
 * workspace, walks to it and works on a timed coroutine, adding resources each tick until it
 * carries enough, then walks to the nearest delivery building, deposits and returns. Update only
 * mirrors the state into status text and animation, while FixedUpdate moves along the path and
 * calls OnMoveComplete on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(Selectable))]
[RequireComponent (typeof (Animator))]
[RequireComponent (typeof (Jitter))]
public class Worker : PathingBehaviour {

	public float moveSpeed = 1f;
	public float workingDelay = 2f;
	public float workspotFindDistance = 3f;
	public float deliveringLoadFactor = 0.75f;
	public int carryCapacity = 10;
	public AudioClip depositClip;

	Jitter jitter;
	Selectable selectable;
	Animator animator;
	GameController gc;
	IEnumerator nextWorkCoroutine;
	ResourceData heldResources = new ResourceData();

	Building deliveryTarget;
	WorkTarget workTarget;
	Workspace activeWorkspace;
	State state;
	Vector3 moveTarget;
	/// <summary>
	/// Work target taken up automatically once the current target is gone; set from the pending
	/// building of a build site.
	/// </summary>
	WorkTarget pendingWorkTarget;

	enum State {
		IDLE,
		MOVING,
		WORKING,
		DELIVERING
	};

	// Use this for initialization
	protected new void Start () {
		base.Start();
		gc = Utils.GetGameController();
		selectable = GetComponent<Selectable>();
		jitter = GetComponent<Jitter>();
		animator = GetComponent<Animator>();
		selectable.worldClickActionHandler += HandleWorldClickAction;
		selectable.objectClickActionHandler += HandleObjectClickAction;
		selectable.buildActionHandler += HandleBuildAction;
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case State.IDLE:
			selectable.SetStatus("Idle");
			animator.Play("WorkerIdle");
			break;
		case State.MOVING:
			selectable.SetStatus("Moving");
			animator.Play("WorkerWalk");
			break;
		case State.WORKING:
			selectable.SetStatus("Working");
			animator.Play("WorkerIdle");
			break;
		case State.DELIVERING:
			selectable.SetStatus("Delivering");
			animator.Play("WorkerWalk");
			break;
		}
	}

	void FixedUpdate() {
		if (state == State.MOVING || state == State.DELIVERING) {
			if (path == null) return;
			float moveSpeedFinal = moveSpeed;
			if (state == State.DELIVERING) {
				// With moveSpeed 1 and deliveringLoadFactor 0.75, a loaded worker moves at 0.75.
				moveSpeedFinal *= deliveringLoadFactor;
			}
			if (MoveAlongPath(moveSpeedFinal)) {
				OnMoveComplete();
			}
		}
	}

	void OnMoveComplete() {
		path = null;
		// A worker heading to work is MOVING while one carrying a load is DELIVERING, so this
		// check keeps arrival at a delivery building from starting work there.
		if (workTarget != null && state == State.MOVING) {
			StartWorking();
		} else if (deliveryTarget != null) {
			DepositHeldResources();
			// After depositing, the worker walks back to its reserved workspace; StartMoving sets
			// MOVING, so arrival there resumes work.
			if (workTarget != null && activeWorkspace != null) {
				StartMoving(activeWorkspace.transform.position);
				Debug.Log("Returning to " + moveTarget);
			} else {
				Debug.Log("Done delivering.");
				StopDelivering();
			}
		} else {
			state = State.IDLE;
		}
	}

	bool FindAndAcquireWorkspace(WorkTarget res) {
		// 1 << 10 is 1024, the mask for layer 10, which Workspace.Start assigns to each workspot.
		const int layermask = 1 << 10; //index 10 = WORKSP layer for workspaces
		Vector3 resourcePosition = res.transform.position;
		Collider2D[] cols = Physics2D.OverlapCircleAll(resourcePosition, workspotFindDistance, layermask);
		List<Workspace> availableWorkspaces = new List<Workspace>();
		foreach (var col in cols) {
			var ws = col.gameObject.GetComponent<Workspace>();
			// Workspaces already acquired are skipped.
			if (ws && ws.Available()) {
				availableWorkspaces.Add(ws);
			}
		}
		// Workspaces are tried closest to the resource first; only the closest one is
		// acquired.
		//sort workspaces by distance to resource
		availableWorkspaces.Sort((Workspace w1, Workspace w2) => 
		                         Vector2.Distance(w1.transform.position, resourcePosition)
		                         .CompareTo(
			                     Vector2.Distance(w2.transform.position, resourcePosition))
		                        );
		if (availableWorkspaces.Count > 0) {
			availableWorkspaces[0].Acquire();
			activeWorkspace = availableWorkspaces[0];
			return true;
		} else {
			return false;
		}
	}

	/* event handlers */

	void HandleWorldClickAction(Vector3 worldPosition) {
		StopWorking();
		StopDelivering();
		StartMoving(worldPosition);
	}

	void HandleObjectClickAction(GameObject obj) {
		gc.StartFirstAction();
		if (obj.GetComponent<BuildSite>()) {
			GoToBuildSite(obj.GetComponent<BuildSite>());
		} else if (obj.GetComponent<WorkTarget>()) {
			WorkTarget resourceTarget = obj.GetComponent<WorkTarget>();
			// Clicking the resource already being worked keeps the current workspace and load.
			if (resourceTarget == workTarget) {
				//no need to do anything
				return;
			}
			StopWorking();
			// StopWorking has already released the old workspace, so the search may pick it again.
			if (FindAndAcquireWorkspace(resourceTarget)) {
				workTarget = resourceTarget;
				StartMoving(resourceTarget.transform.position);
			} else {
				Debug.Log("No available workspaces!");
			}
		}
	}

	/* worker actions */

	void StartMoving(Vector3 target) {
		moveTarget = target;
		StartPath(transform.position, moveTarget);

		state = State.MOVING;	
	}

	void StartDelivering() {
		deliveryTarget = gc.GetNearestDeliveryTarget(heldResources, transform.position);
		if (deliveryTarget) { 
			StartMoving(deliveryTarget.transform.position);
		} else {
			Debug.LogError("Failed to find a delivery target!");
		}
		// StartMoving sets MOVING, so the state is overwritten afterwards; OnMoveComplete relies
		// on DELIVERING to deposit instead of starting work.
		state = State.DELIVERING;
	}

	IEnumerator QueueNextWork() {
		yield return new WaitForSeconds(workingDelay);
		TickWork();
	}

	void TickWork() {
		// Unity's null check also matches a destroyed target; the worker then moves on to
		// pendingWorkTarget if a workspace can be reserved for it.
		if (workTarget == null) {
			if (pendingWorkTarget != null) { 
				if (FindAndAcquireWorkspace(pendingWorkTarget)) {
					workTarget = pendingWorkTarget;
					StartMoving(pendingWorkTarget.transform.position);
				} else {
					Debug.Log("Couldnt auto farm");
				}
			} else {
				StopWorking();
			}
			return;
		}

		// Capacity is checked before adding, so a load can exceed it: with capacity 10 and a rate
		// that raises Total() by 3 per tick, totals run 3, 6, 9, 12 and the fifth tick starts
		// delivery.
		if (heldResources.Total() >= carryCapacity) {
			jitter.StopJitter();
			StartDelivering();
			return;
		}

		heldResources += workTarget.resourceRates;
		BuildSite b = workTarget.GetComponent<BuildSite>();
		if (b) {
			b.TickBuild();
		}

		gc.audioController.PlayClip(workTarget.workSound, true, 0.3f);
		jitter.StartJitter();
		// The enumerator is kept so StopWorking can cancel the pending tick.
		nextWorkCoroutine = QueueNextWork();
		StartCoroutine(nextWorkCoroutine);
	}

	void DepositHeldResources() {
		gc.AddResources(heldResources);
		gc.audioController.PlayClip(depositClip, true, 0.5f);
		heldResources = new ResourceData();
	}

	void StartWorking() {
		state = State.WORKING;
		if (activeWorkspace != null) {
			//snap into workspace
			transform.position = activeWorkspace.transform.position;
		}

		if (workTarget.workType == WorkTarget.WorkType.STAB) {
			jitter.SetDirection((workTarget.gameObject.transform.position - transform.position).normalized);
			jitter.SetJitterType(Jitter.JitterType.STAB);
		} else {
			//sweep covers a larger area so moving doesn't look so much like the dude is aiming at what they're working on
			jitter.SetAnchorPos(transform.position);
			jitter.SetJitterType(Jitter.JitterType.AREA);
		}

		// The first tick runs at once; later ticks follow every workingDelay seconds through
		// QueueNextWork.
		TickWork();
	}

	void StopWorking() {
		if (nextWorkCoroutine != null) {
			StopCoroutine(nextWorkCoroutine);
		}
		if (activeWorkspace != null) {
			activeWorkspace.Release();
			activeWorkspace = null;
		}
		pendingWorkTarget = null;
		workTarget = null;
		jitter.StopJitter();
		state = State.IDLE;
	}

	void StopDelivering() {
		deliveryTarget = null;
		state = State.IDLE;
	}

	/* build actions */

	void HandleBuildAction(BuildAction action) {
		gc.TryBuyBuildAction(action, OnBuildSiteCreated);
	}

	void OnBuildSiteCreated(BuildSite buildSite) {
		GoToBuildSite(buildSite);
	}

	void GoToBuildSite(BuildSite buildSite) {
		StopWorking();
		workTarget = buildSite.GetComponent<WorkTarget>();
		// The build site's own WorkTarget is worked first; the pending building's WorkTarget is
		// queued as the next job.
		var pendingBuilding = buildSite.pendingBuilding.GetComponent<WorkTarget>();
		if (pendingBuilding != null) {
			pendingWorkTarget = pendingBuilding;
		}
		StartMoving(buildSite.transform.position);
	}
}
