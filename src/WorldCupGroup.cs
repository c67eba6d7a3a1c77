/*
 * Controls one group's table of teams. At start it takes each team's name from its label and
 * resets the counts. When picked it moves and scales into the group-phase layout and fades in
 * extra labels; otherwise it fades out. After a match, SortTeams reorders rows by standing and
 * animates them, and the last row's move restarts WorldCup's input loop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorldCupGroup : MonoBehaviour
{
    public List<Team> GroupTeams;
    public Team MyTeam;

    public List<TextMesh> FadeInTextMesh;
    public List<TextMesh> FadeOutTextMesh;
    public List<SpriteRenderer> FadeInSpriteRenderer;
    public List<SpriteRenderer> FadeOutSpriteRenderer;

    /// <summary>
    /// Local position and scale that the picked group moves to.
    /// </summary>
    Vector3 groupFazePosition = new Vector3(-0.156f, 0.25f, -1);
    Vector3 groupFazeScale = new Vector3(0.08f, 0.13f, 1);

    private void Start()
    {
        foreach (var team in GroupTeams)
        {
            // Names come from the scene labels; setting the counts to 0 also writes 0 to each
            // label.
            team.Name = team.TextMeshName.text;
            team.Points = 0;
            team.GoalsPlus = 0;
            team.GoalsMinus = 0;
        }
        
    }

    /// <summary>
    /// Fade-in objects are activated before the loop so their alpha changes show; alpha, position
    /// and scale all use the same step and finish together after about one second.
    /// </summary>
    public IEnumerator MoveToGroupFaze()
    {
        Transform group = transform;
        Vector3 startPos = group.localPosition;
        Vector3 startScale = group.localScale;
        foreach (var tm in FadeInTextMesh)
        {
            tm.gameObject.SetActive(true);
        }

        foreach (var sr in FadeInSpriteRenderer)
        {
            sr.gameObject.SetActive(true);
        }

        float step = 0;
        while (step < 1)
        {
            step += Time.deltaTime;
            foreach (var tm in FadeInTextMesh)
            {
                setTextMeshVisibility(tm, Mathf.Lerp(0, 1, step));
            }

            foreach (var sr in FadeInSpriteRenderer)
            {
                setSpriteRendererVisibility(sr, Mathf.Lerp(0, 1, step));
            }

            group.localPosition = Vector3.Lerp(startPos, groupFazePosition, step);
            group.localScale = Vector3.Lerp(startScale, groupFazeScale, step);
            yield return null;
        }

        // Disabling the row colliders after the move keeps a later tap from picking another team
        // in this group.
        foreach (var team in GroupTeams)
        {
            team.Trans.GetComponent<Collider>().enabled = false;

        }
    }

    /// <summary>
    /// Text meshes stay active at alpha 0; only the sprite objects are deactivated at the end.
    /// </summary>
    public IEnumerator FadeOut()
    {
        float step = 0;
        while (step < 1)
        {
            step += Time.deltaTime;
            foreach (var tm in FadeOutTextMesh)
            {
                setTextMeshVisibility(tm, Mathf.Lerp(1, 0, step));
            }

            foreach (var sr in FadeOutSpriteRenderer)
            {
                setSpriteRendererVisibility(sr, Mathf.Lerp(1, 0, step));
            }

            yield return null;
        }

        foreach (var sr in FadeOutSpriteRenderer)
        {
            sr.gameObject.SetActive(false);
        }
    }


    void setSpriteRendererVisibility(SpriteRenderer sr, float alpha)
    {
        Color tmp = sr.color;
        tmp.a = alpha;
        sr.color = tmp;
    }

    void setTextMeshVisibility(TextMesh tm, float alpha)
    {
        Color tmp = tm.color;
        tmp.a = alpha;
        tm.color = tmp;
    }

    public void SortTeams()
    {
        // Ranks by points, then by more goals scored, then by fewer conceded; 3 points with 2
        // scored outranks 3 points with 1 scored.
        GroupTeams = GroupTeams.OrderByDescending(o => o.Points).ThenByDescending(i => i.GoalsPlus).ThenBy(p => p.GoalsMinus).ToList();

        // Slot positions are read before any row moves, highest y first, so the i-th ranked team
        // moves to the i-th highest current slot.
        List<Team> positions = GroupTeams.OrderByDescending(o => o.Trans.localPosition.y).ToList();



        for (int i = 0; i < GroupTeams.Count; i++)
        {
            StartCoroutine(sortAnim(GroupTeams[i].Trans, positions[i].Trans.localPosition));
        }
    }

    IEnumerator sortAnim(Transform tra, Vector3 end)
    {
        // Each row waits one second before moving.
        yield return new WaitForSeconds(1);
        Vector3 start = tra.localPosition;
        float step = 0;
        while (step < 1)
        {
            step += Time.deltaTime;
            tra.localPosition = Vector3.Lerp(start, end, step);
            yield return null;
        }

        // The parent must carry WorldCup. selectTeam is started by name so it can later be stopped
        // by name, and only by the last row, so that one input loop runs.
        if (tra == GroupTeams[GroupTeams.Count - 1].Trans)
        {
            transform.parent.GetComponent<WorldCup>().StartCoroutine("selectTeam");
        }
    }
}
