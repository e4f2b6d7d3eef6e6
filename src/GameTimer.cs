/*
 * Measures real time between frames regardless of Time.timeScale, keeps a separate 0–1 scale for
 * enemy movement, and sets a global time scale that keeps the physics step in proportion. Every
 * static accessor reads the single instance stored in Awake.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour
{
		private static GameTimer _instance = null;

		private float _previousRealTime;
		private float _currentRealTime;
		private float _normalFixedTime;
		private float _enemyTimeScale = 1.0f;

		public static float DeltaTimeUnscaled
		{
				get { return _instance._currentRealTime - _instance._previousRealTime; }
		}
		
		public static float EnemyDeltaTime
		{
				get { return DeltaTimeUnscaled * _instance._enemyTimeScale; }
		}
		
		public static float EnemyTimeScale
		{
				get { return _instance._enemyTimeScale; }
				set { _instance._enemyTimeScale = Mathf.Clamp01(value); }
		}
		
		public static float TimeScale
		{
				get { return Time.timeScale; }
				set
				{
						float newValue = Mathf.Clamp(value, 0.0f, 1.0f);
						Time.timeScale = newValue;
						// The physics step scales from the value saved in Start. For example, 0.02
						// at scale 0.5 becomes 0.01.
						Time.fixedDeltaTime = _instance._normalFixedTime * newValue;
				}
		}
		
		private void Awake()
		{
				_instance = this;
		}

		private void Start()
		{
				_currentRealTime = Time.realtimeSinceStartup;
				_normalFixedTime = Time.fixedDeltaTime;
		}

		private void Update()
		{
				_previousRealTime = _currentRealTime;
				_currentRealTime = Time.realtimeSinceStartup;
		}
}
