/*
 * Applies Animator parameters to every Animator in the array from a single "key,value" string, and
 * also toggles a GameObject's active state. Each setter logs the parsed key and value before
 * applying them.
 */
using System;
using UnityEngine;

namespace Suriyun
{
    public class AnimatorController : MonoBehaviour
    {
        public Animator[] animators;

        public void SwapVisibility(GameObject obj)
        {
            obj.SetActive(!obj.activeSelf);
        }

        public void SetFloat(string parameter = "key,value")
        {
            char[] delimiterChars = { ',', ';' };
            // Commas and semicolons both split, so "Speed;1.5" gives key "Speed" and value 1.5. A
            // string with neither has one element, and reading [1] then throws
            // IndexOutOfRangeException.
            string[] _value = parameter.Split(delimiterChars);
            string key = _value[0];
            float value = (float)Convert.ToDouble(_value[1]);
            Debug.Log(key + " " + value);
            foreach (Animator anim in animators)
                anim.SetFloat(key, value);
        }
        public void SetInt(string parameter = "key,value")
        {
            char[] delimiterChars = { ',', ';' };
            string[] _value = parameter.Split(delimiterChars);
            string key = _value[0];
            int value = Convert.ToInt32(_value[1]);
            Debug.Log(key + " " + value);
            foreach (Animator anim in animators)
                anim.SetInteger(key, value);
        }
        public void SetBool(string parameter = "key,value")
        {
            char[] delimiterChars = { ',', ';' };
            string[] _value = parameter.Split(delimiterChars);
            string key = _value[0];
            // Convert.ToBoolean accepts only "true" or "false", in any case. Other text throws
            // FormatException.
            bool value = Convert.ToBoolean(_value[1]);
            Debug.Log(key + " " + value);
            foreach (Animator anim in animators)
                anim.SetBool(key, value);
        }
        /// <summary>
        /// Only the key is used, so "Jump" alone works and anything after a delimiter is ignored.
        /// </summary>
        public void SetTrigger(string parameter = "key,value")
        {
            char[] delimiterChars = { ',', ';' };
            string[] _value = parameter.Split(delimiterChars);
            string key = _value[0];
            Debug.Log(key);
            foreach (Animator anim in animators)
                anim.SetTrigger(key);
        }
    }
}
