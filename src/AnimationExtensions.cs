using UnityEngine;
using System.Collections;

/// <summary>
/// Extension utilities to Animation and AnimationState classes.
/// </summary>
internal static class AnimationExtensions
{
    /// <summary>
    /// This method plays an animation independently from timeScale value,
    /// and invokes an "already set" callback if provided.
    /// 
    /// Important: **the animation must have the playback type as Once**.
    /// </summary>
    /// <param name="animation">The Animation instance receiving the method call. Obviously.</param>
    /// <param name="clipName">The clip name of the animation you wish to play.</param>
    /// <param name="useTimeScale">Whether to reproduce the animation with or without timeScale (i.e. a distinct framerate).</param>
    /// <param name="onComplete">The callback to be invoked at the end of the animation.</param>
    /// <returns>Animation-time waiting statement (see Coroutines in Unity manual for details).</returns>
    public static IEnumerator Play(this Animation animation,
        string clipName, bool useTimeScale, System.Action<bool> onComplete)
    {
        if (!useTimeScale)
        {
            // Caching the state lets normalizedTime be driven by hand each frame; a clip name the
            // Animation lacks has no state to drive.
            var _currState = animation[clipName];

            bool isPlaying = true;
            float _progressTime = 0.0F;
            float _timeAtLastFrame = 0.0F;
            float _timeAtCurrentFrame = 0.0F;
            float deltaTime = 0.0F;

            animation.Play(clipName);
            // Real time is sampled once before the loop so the first frame's delta measures only
            // the wait since Play, not time since startup.
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                // Unscaled wall-clock delta, so the clip advances even when Time.timeScale is 0.
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Normalized time is progress over clip length, e.g. 0.25 s into a 0.5 s clip
                // gives 0.5.
                _currState.normalizedTime = _progressTime / _currState.length;
                // Sample applies the pose at once instead of waiting for the animation system's
                // own timescaled update.
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    // A looping clip never ends here: progress resets and the coroutine runs until
                    // stopped, so onComplete is never called for it.
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        _progressTime = 0.0F;
                    }
                }

                // Waiting for end of frame steps once per rendered frame, independent of
                // timeScale.
                yield return new WaitForEndOfFrame();
            }

            // One extra frame passes before the callback, so the final pose is shown first.
            yield return null;
            if (onComplete != null)
                onComplete(true);
        }
        else
        {
            // With timeScale in use the clip plays normally; the coroutine ends at once and
            // onComplete is not invoked on this path.
            animation.Play(clipName);
            yield break;
        }
    }

    /// <summary>
    /// This method reverses an animation (normalized time from 1 to 0, instead of 0 to 1) independently from timeScale value,
    /// and invokes an "already set" callback if provided.
    /// 
    /// Important: **the animation must have the playback type as Once**.
    /// </summary>
    /// <param name="animation">The Animation instance receiving the method call. Obviously.</param>
    /// <param name="clipName">The clip name of the animation you wish to reverse.</param>
    /// <param name="useTimeScale">Whether to reverse the animation with or without timeScale (i.e. a distinct framerate).</param>
    /// <param name="onComplete">The callback to be invoked at the end of the animation.</param>
    /// <returns>Animation-time waiting statement (see Coroutines in Unity manual for details).</returns>
    public static IEnumerator Reverse(this Animation animation,
        string clipName, bool useTimeScale, System.Action<bool> onComplete)
    {
        if (!useTimeScale)
        {
            var _currState = animation[clipName];

            bool isPlaying = true;
            float _progressTime = 0.0F;
            float _timeAtLastFrame = 0.0F;
            float _timeAtCurrentFrame = 0.0F;
            float deltaTime = 0.0F;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;

                // Play, Sample and Stop each frame pose the clip at the reversed time without
                // letting it advance forward on its own.
                animation.Play(clipName);
                // Runs from 1 down to 0; e.g. 0.1 s into a 0.5 s clip gives normalizedTime 0.8.
                _currState.normalizedTime = 1.0F - (_progressTime / _currState.length);
                animation.Sample();
                animation.Stop();

                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        _progressTime = 0.0F;
                    }
                }

                yield return new WaitForEndOfFrame();
            }

            yield return null;
            if (onComplete != null)
                onComplete(true);
        }
        else
        yield break;
    }
}
