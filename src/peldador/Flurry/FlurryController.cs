/*
 * Static analytics wrapper that forwards sessions, plain events, events with parameters and
 * timed-event endings to the Android Flurry plugin. StartSession hands the plugin only the Android
 * key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Flurry
{
    public static class FlurryController
    {
        public static void StartSession(string iosKey, string androidKey, string windowsPhoneKey)
        {
            FlurryAndroid.onStartSession(androidKey, false, false);
        }

        public static void LogEvent(string eventName, bool isTimed = false)
        {
            FlurryAndroid.logEvent(eventName, isTimed);
        }

        /// <summary>
        /// isTimed true starts a timed event that EndTimedEvent or EndTimeEventWithParameters later
        /// closes by the same name.
        /// </summary>
        public static void LogEventWithParameters(string eventName, bool isTimed, params KeyValuePair<string, string>[] parameters)
        {
            var eventParameters = ParametersToDictionary(parameters);
            FlurryAndroid.logEvent(eventName, eventParameters, isTimed);
        }

        public static void EndTimedEvent(string eventName)
        {
            FlurryAndroid.endTimedEvent(eventName);
        }

        public static void EndTimeEventWithParameters(string eventName, params KeyValuePair<string, string>[] parameters)
        {
            var eventParameters = ParametersToDictionary(parameters);
            FlurryAndroid.endTimedEvent(eventName, eventParameters);
        }

        /// <summary>
        /// Turns the params array into the dictionary the plugin takes. A null array gives an empty
        /// dictionary, and a key repeated in the array makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private static Dictionary<string, string> ParametersToDictionary(KeyValuePair<string, string>[] parameters)
        {
            var eventParameters = new Dictionary<string, string>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    eventParameters.Add(parameter.Key, parameter.Value);
                }
            }
            return eventParameters;
        }
    }
}
