/*
 * Drives a checklist panel with four collapsible sections stacked vertically, resizing each
 * section's content panel and shifting the headers below it so the list stays contiguous. An
 * expanded section is 150 units tall per entry and a collapsed one is 0, and the outer content
 * panel is 350 plus the sum of the section heights. CollapseUncollapse updates the collapsed
 * flags, then either lays everything out at once (expand-all) or starts CollapseAnim, which moves
 * heights, header positions and arrow icons over several frames. The animating flag is set by the
 * coroutine and cleared by it or by OnDisable, and it blocks new requests while a tween runs.
 * CheckGetStars reports whether a renovation index appears in any of three index lists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ChecklistMenuUIScript : MonoBehaviour {
	/// <summary>
	/// Sibling slot of the parent before OnEnable raised it; OnDisable puts the parent back there.
	/// </summary>
	private int siblingIndex;

	public GameObject checklistContentPanel;

	public GameObject problemAreaContentPanel;
	public GameObject needsImprovementContentPanel;
	public GameObject stagingContentPanel;
	public GameObject extraJobsContentPanel;

	public Transform problemAreaCollapseIcon;
	public Transform needsImprovementCollapseIcon;
	public Transform stagingCollapseIcon;
	public Transform extraJobsCollapseIcon;

	public GameObject problemAreaStar;
	public GameObject needsImprovementStar;
	public GameObject stagingStar;

	public GameObject[] filledStars = new GameObject[3];

	public Slider scrollBar;

	private int stars = 0;

	/// <summary>
	/// Entry counts per section; a section's expanded height is 150 times its count.
	/// </summary>
	private int numProblemAreas;
	private int numNeedsImprovements;
	private int numStaging;
	private int numExtraJobs;

	/// <summary>
	/// Index lists searched by CheckGetStars; there is no list for extra jobs, so those are never
	/// matched.
	/// </summary>
	private List<int> problemAreasIndex = new List<int>();
	private List<int> needsImprovementsIndex = new List<int>();
	private List<int> stagingIndex = new List<int>();

	/// <summary>
	/// True while a section is collapsed; CollapseUncollapse changes these and CollapseAnim reads
	/// them to choose the grow or shrink branch.
	/// </summary>
	private bool problemAreasSectionCollapsed;
	private bool needsImprovementCollapsed;
	private bool stagingCollapsed;
	private bool extraJobsCollapsed;

	/// <summary>
	/// True while CollapseAnim runs; CollapseUncollapse ignores every request until it clears.
	/// </summary>
	private bool animating;

	/// <summary>
	/// Multiplier on Time.deltaTime for the tween timer; at 3 the Lerp fraction reaches 1, and so
	/// the tween ends, after about a third of a second.
	/// </summary>
	public float collapseSpeed = 3.0f;

	public int Stars {
		get { return stars; }
	}

	public HFAnimUIObjectScript checklistPanelAnimObject;

	/// <summary>
	/// Moves the parent to the last sibling slot of its own parent, so it draws over its siblings,
	/// and remembers the old slot.
	/// </summary>
	void OnEnable() {
		if(gameObject.activeSelf) {
			siblingIndex = transform.parent.GetSiblingIndex();
			transform.parent.SetSiblingIndex(transform.parent.parent.childCount - 1);
		}
	}

	void OnDisable() {
		// Coroutines stop when the object is disabled, so the flag is cleared here; otherwise a
		// tween cut off midway would leave animating true and block every later
		// CollapseUncollapse.
		animating = false;

		if(gameObject.activeSelf) {
			transform.parent.SetSiblingIndex(siblingIndex);
		}
	}

	/// <summary>
	/// section picks the action: -2 collapses all, -1 expands all, 0 to 3 toggle one section; any
	/// other value changes no flag but still starts a tween toward the current state.
	/// </summary>
	public void CollapseUncollapse(int section) {
		if(animating) {
			return;
		}

		switch(section) {
			case -2: // Collapse all
				problemAreasSectionCollapsed = true;
				needsImprovementCollapsed = true;
				stagingCollapsed = true;
				extraJobsCollapsed = true;
				break;
			case -1: // Uncollapse all
				problemAreasSectionCollapsed = false;
				needsImprovementCollapsed = false;
				stagingCollapsed = false;
				extraJobsCollapsed = false;
				break;
			case 0: // Problem Areas
				problemAreasSectionCollapsed = !problemAreasSectionCollapsed;
				break;
			case 1: // Needs Improvement
				needsImprovementCollapsed = !needsImprovementCollapsed;
				break;
			case 2: // Staging
				stagingCollapsed = !stagingCollapsed;
				break;
			case 3: // Extra Jobs
				extraJobsCollapsed = !extraJobsCollapsed;
				break;
		}

		// Expand-all skips the tween and writes the final layout directly; for example, counts 2,
		// 1, 0 and 3 give an outer height of 350 + 150 × 6 = 1250 and put the staging header at
		// -175 - 150 × 3 = -625.
		if(section == -1) {
			checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 350 + (150 * ((problemAreasSectionCollapsed ? 0 : numProblemAreas) + (needsImprovementCollapsed ? 0 : numNeedsImprovements) + (stagingCollapsed ? 0 : numStaging) + (extraJobsCollapsed ? 0 : numExtraJobs))));
			// Each header is the content panel's great-grandparent and sits at a fixed base
			// (-87.5, -175, -262.5), pushed down by the heights of the sections above it.
			needsImprovementContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -87.5f - (150 * (problemAreasSectionCollapsed ? 0 : numProblemAreas)));
			stagingContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -175f - (150 * ((problemAreasSectionCollapsed ? 0 : numProblemAreas) + (needsImprovementCollapsed ? 0 : numNeedsImprovements))));
			extraJobsContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -262.5f - (150 * ((problemAreasSectionCollapsed ? 0 : numProblemAreas) + (needsImprovementCollapsed ? 0 : numNeedsImprovements) + (stagingCollapsed ? 0 : numStaging))));

			problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * (problemAreasSectionCollapsed ? 0 : numProblemAreas));
			needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * (needsImprovementCollapsed ? 0 : numNeedsImprovements));
			stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * (stagingCollapsed ? 0 : numStaging));
			extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * (extraJobsCollapsed ? 0 : numExtraJobs));

			// -90 degrees is the icon pose for an expanded section, the same pose the grow tween
			// ends on.
			problemAreaCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
			needsImprovementCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, -90));	
			stagingCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
			extraJobsCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
		}
		else {
			// Targets are passed as entry counts, 0 for a collapsed section; the coroutine
			// multiplies them by 150.
			StartCoroutine(CollapseAnim(problemAreasSectionCollapsed ? 0 : numProblemAreas, needsImprovementCollapsed ? 0 : numNeedsImprovements, stagingCollapsed ? 0 : numStaging, extraJobsCollapsed ? 0 : numExtraJobs));
		}
	}

	/// <summary>
	/// Each section lerps from the height it had when the coroutine began toward 150 × its target,
	/// while timer grows by deltaTime × collapseSpeed per frame. Mathf.Lerp clamps its fraction at
	/// 1, so once timer reaches 1 the height equals the target, the strict comparison fails, and
	/// the section stops clearing done. A section already at its target is skipped from the first
	/// frame. The loop ends when no section cleared done.
	/// </summary>
	IEnumerator CollapseAnim(float problemAreaSize, float needsImprovementSize, float stagingSize, float extraJobsSize) {
		animating = true;
		bool done = false;

		// Start heights stay fixed for the whole tween so every Lerp keeps the same origin; the
		// current heights below start equal to them and change each frame.
		float startingAreaCurrentHeight = problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta.y;
		float startingNeedsImprovmentHeight = needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta.y;
		float startingStagingHeight = stagingContentPanel.GetComponent<RectTransform>().sizeDelta.y;
		float startingExtraJobsHeight = extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta.y;

		float problemAreaCurrentHeight = problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta.y;
		float needsImprovementCurrentHeight = needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta.y;
		float stagingCurrentHeight = stagingContentPanel.GetComponent<RectTransform>().sizeDelta.y;
		float extraJobsCurrentHeight = extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta.y;

		float timer = 0;

		while(!done) {
			// Example: at 60 fps and collapseSpeed 3, timer gains about 0.05 per frame, so a
			// section opening from 0 to 300 passes 15, 30 and so on and reaches 300 after about 20
			// frames.
			timer += Time.deltaTime * collapseSpeed;
			// Assume finished; any section still short of or past its target sets this back to
			// false.
			done = true;

			// PROBLEM AREAS
			if(!problemAreasSectionCollapsed) {
				if(problemAreaCurrentHeight < 150 * problemAreaSize) {
					// The icon turns from 0 toward -90 degrees in step with the height.
					if(problemAreaCollapseIcon.rotation.eulerAngles.z > -90) {
						problemAreaCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(0, -90, timer)));
					}

					problemAreaCurrentHeight = Mathf.Lerp(startingAreaCurrentHeight, 150 * problemAreaSize, timer);
					problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, problemAreaCurrentHeight);
					
					done = false;
				}
			}
			else {
				if(problemAreaCurrentHeight > 150 * problemAreaSize) {
					// An icon at -90 reads back as 270 in eulerAngles and one partway back as
					// between 270 and 360, so the icon keeps turning toward 0 until it gets there.
					if(problemAreaCollapseIcon.rotation.eulerAngles.z >= 270) {
						problemAreaCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(-90, 0, timer)));
					}

					problemAreaCurrentHeight = Mathf.Lerp(startingAreaCurrentHeight, 150 * problemAreaSize, timer);
					problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, problemAreaCurrentHeight);
					
					done = false;
				}
			}
				
			// NEEDS IMPROVEMENT
			if(!needsImprovementCollapsed) {
				if(needsImprovementCurrentHeight < 150 * needsImprovementSize) {
					if(needsImprovementCollapseIcon.rotation.eulerAngles.z > -90) {
						needsImprovementCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(0, -90, timer)));
					}

					needsImprovementCurrentHeight = Mathf.Lerp(startingNeedsImprovmentHeight, 150 * needsImprovementSize, timer);
					needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, needsImprovementCurrentHeight);

					done = false;
				}
			}
			else {
				if(needsImprovementCurrentHeight > 150 * needsImprovementSize) {
					if(needsImprovementCollapseIcon.rotation.eulerAngles.z >= 270) {
						needsImprovementCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(-90, 0, timer)));
					}

					needsImprovementCurrentHeight = Mathf.Lerp(startingNeedsImprovmentHeight, 150 * needsImprovementSize, timer);
					needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, needsImprovementCurrentHeight);

					done = false;
				}
			}

			// EXTERIOR STAGING
			if(!stagingCollapsed) {
				if(stagingCurrentHeight < 150 * stagingSize) {
					if(stagingCollapseIcon.rotation.eulerAngles.z > -90) {
						stagingCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(0, -90, timer)));
					}

					stagingCurrentHeight = Mathf.Lerp(startingStagingHeight, 150 * stagingSize, timer);
					stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, stagingCurrentHeight);

					done = false;
				}
			}
			else {
				if(stagingCurrentHeight > 150 * stagingSize) {
					if(stagingCollapseIcon.rotation.eulerAngles.z >= 270) {
					stagingCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(-90, 0, timer)));
					}

					stagingCurrentHeight = Mathf.Lerp(startingStagingHeight, 150 * stagingSize, timer);
					stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, stagingCurrentHeight);

					done = false;
				}
			}

			// EXTRA JOBS
			if(!extraJobsCollapsed) {
				if(extraJobsCurrentHeight < 150 * extraJobsSize) {
					if(extraJobsCollapseIcon.rotation.eulerAngles.z > -90) {
						extraJobsCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(0, -90, timer)));
					}

					extraJobsCurrentHeight = Mathf.Lerp(startingExtraJobsHeight, 150 * extraJobsSize, timer);
					extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, extraJobsCurrentHeight);

					done = false;
				}
			}
			else {
				// Unlike the other sections, this icon turn sits outside the height check, so it
				// runs on every frame of any tween while extra jobs is collapsed and the icon
				// still reads at least 270.
				if(extraJobsCollapseIcon.rotation.eulerAngles.z >= 270) {
					extraJobsCollapseIcon.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(-90, 0, timer)));
				}

				if(extraJobsCurrentHeight > 150 * extraJobsSize) {
					extraJobsCurrentHeight = Mathf.Lerp(startingExtraJobsHeight, 150 * extraJobsSize, timer);
					extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, extraJobsCurrentHeight);

					done = false;
				}
			}

			// The outer panel and the headers follow the live heights every frame, so lower
			// sections slide along with the one that is changing.
			checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 350 + (problemAreaCurrentHeight + needsImprovementCurrentHeight + stagingCurrentHeight + extraJobsCurrentHeight));
			needsImprovementContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -87.5f - problemAreaCurrentHeight);
			stagingContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -175f - (problemAreaCurrentHeight + needsImprovementCurrentHeight));
			extraJobsContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -262.5f - (problemAreaCurrentHeight + needsImprovementCurrentHeight + stagingCurrentHeight));

			yield return null;
		}

		// After the loop every size and position is rewritten from the exact targets, so the
		// layout ends on whole multiples of 150 however the last frame landed.
		checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 350 + (150 * (problemAreaSize + needsImprovementSize + stagingSize + extraJobsSize)));
		needsImprovementContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -87.5f - (150 * problemAreaSize));
		stagingContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -175f - (150 * (problemAreaSize + needsImprovementSize)));
		extraJobsContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -262.5f - (150 * (problemAreaSize + needsImprovementSize + stagingSize)));

		problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * problemAreaSize);
		needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * needsImprovementSize);
		stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * stagingSize);
		extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150 * extraJobsSize);

		animating = false;
	}

	/// <summary>
	/// Searches the problem-area, needs-improvement and staging lists in that order and returns
	/// true on the first match; it returns false only when none of the three contains
	/// renovationIndex.
	/// </summary>
	public bool CheckGetStars(int renovationIndex) {
		int starIndex = problemAreasIndex.FindIndex( x => x == renovationIndex );

		if(starIndex == -1) {
			starIndex = needsImprovementsIndex.FindIndex( x => x == renovationIndex );

			if(starIndex == -1) {
				starIndex = stagingIndex.FindIndex( x => x == renovationIndex );
			}
			else {
				return true;
			}

			if(starIndex == -1) {
				return false;
			}
			else {
				return true;
			}
		}
		else {
			return true;
		}
	}

	/// <summary>
	/// Sets the slider value to 1.0 only when set is true; false leaves it unchanged.
	/// </summary>
	public void SetScrollPosition(bool set) {
		if(set) {
			scrollBar.value = 1.0f;
		}
	}

	public void Reset() {
		
	}
}
