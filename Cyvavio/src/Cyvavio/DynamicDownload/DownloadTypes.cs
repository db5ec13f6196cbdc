/*
 * Int-backed enums for download actions and sender kinds, each with None as its zero default.
 */
using UnityEngine;

namespace Cyvavio.DynamicDownload
{
	public enum Types
	{
		None,
		Delete,
		Download,
	}

	public enum SenderTypes
	{
		None,
		Settings,
		ChapterSelect,
		CommanderSelect,
		ConfirmationModal,
	}
}
