// Stand-in for the community CameraFade script on the main camera: a full-screen overlay colour that
// fades to a target colour over a time, then calls back. Nothing is drawn.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	Color m_From, m_Target;
	float m_Duration, m_Time;
	bool m_Fading;
	Action m_OnFinished;

	public Color ScreenOverlayColor { get; private set; } = Color.clear;

	public void SetScreenOverlayColor(Color color)
	{
		ScreenOverlayColor = color;
	}

	public void StartFade(Color target, float seconds) { StartFade(target, seconds, null); }

	// The callback runs when the fade ends, in a later frame.
	public void StartFade(Color target, float seconds, Action onFinished)
	{
		m_From = ScreenOverlayColor;
		m_Target = target;
		m_Duration = seconds;
		m_Time = 0;
		m_OnFinished = onFinished;
		m_Fading = true;
	}

	void Update()
	{
		if (!m_Fading) return;
		m_Time += Time.deltaTime;
		float t = m_Duration <= 0 ? 1 : Mathf.Min(1, m_Time / m_Duration);
		ScreenOverlayColor = new Color(Mathf.Lerp(m_From.r, m_Target.r, t), Mathf.Lerp(m_From.g, m_Target.g, t), Mathf.Lerp(m_From.b, m_Target.b, t), Mathf.Lerp(m_From.a, m_Target.a, t));
		if (t < 1) return;
		m_Fading = false;
		Action done = m_OnFinished;
		m_OnFinished = null;
		if (done != null) done();
	}
}
