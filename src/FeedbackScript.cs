using UnityEngine;

// The feedback panel; others check whether it is showing.
public class FeedbackScript : MonoBehaviour
{
	public static FeedbackScript feedbackScript;

	void Awake ()
	{
		feedbackScript = this;
	}
}
