/*
 * Serializable user settings with defaults: local player parameters, sound and music volumes at
 * 0.5, a language, tutorial and notification flags, and a refresh token.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Domain.Events;
using Sirenix.Serialization;

namespace Assets.Code.Model.Persistence
{
	[Serializable]
	public class Settings
	{
        public List<PlayerParameter> LocalPlayerParameters = new List<PlayerParameter>();

        public float SoundFXVolume = 0.5f;
        public float MusicVolume = 0.5f;

        public string Language = "";
        public bool NeedToPlayTutorial = true;

        public string RefreshToken = string.Empty;
        public bool IsNotificationsEnabled = true;
    }
}
