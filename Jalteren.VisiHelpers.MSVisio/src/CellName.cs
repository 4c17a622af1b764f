/*
 * Holds string constants for cell names: the bare names such as Application and Version, the User.
 * prefix by itself, and the same five names already joined to that prefix.
 */
using System;

namespace Jalteren.VisiHelpers.MSVisio 
{
	internal class CellName
	{
		public const string UserPrefix = "User.";
		public const string Application = "Application";
		public const string Class= "Class";
		public const string Version = "Version";
		public const string BuildCreated = "BuildCreated";
		public const string BuildEdited = "BuildEdited";
		public const string UserApplication = "User.Application";
		public const string UserClass = "User.Class";
		public const string UserVersion = "User.Version";
		public const string UserBuildCreated = "User.BuildCreated";
		public const string UserBuildEdited = "User.BuildEdited";
	}
}
