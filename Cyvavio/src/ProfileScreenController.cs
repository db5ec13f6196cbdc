/*
 * Shows the local profile's name in a text field at start, using a placeholder when the name is
 * empty.
 */
using UnityEngine;
using System;
using Cyvavio.Models;
using Cyvavio;
using UnityEngine.UI;

public class ProfileScreenController : MonoBehaviour
{
	[SerializeField] private Text m_ProfileNameText;

	// Use this for initialization
	void Start()
	{
		string name = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetName();
		if (name.Equals(string.Empty))
			name = "(NO PROFILE NAME)";
		m_ProfileNameText.text = name;
	}

	void Update()
	{

	}
}
