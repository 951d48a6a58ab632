/*
 * Holds settings read from a plain "name=value" config.txt in a static dictionary and parses them
 * on demand into numbers, vectors, rects, colours and key codes. GetConfigValue loads the file
 * lazily on first use, and a name that is not yet known is added with the caller's default. Update
 * is polled each frame and reloads the file when the reload hotkey is pressed. SaveConfig writes
 * the dictionary back while keeping the file's other lines and their order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Config
{
	/// <summary>
	/// A missing name is stored with defaultValue.ToString(), so later lookups and SaveConfig see
	/// it as a real entry.
	/// </summary>
	public static Config.ConfigParam GetConfigValue(string valueName, object defaultValue = null)
	{
		if (!Config.initialized)
		{
			Config.LoadConfig(false);
		}
		if (!Config.configValues.ContainsKey(valueName))
		{
			Config.configValues[valueName] = new Config.ConfigParam(valueName, defaultValue.ToString());
		}
		return Config.configValues[valueName];
	}

	private static Vector3 StringToVector3(string rString)
	{
		// Strips surrounding quotes and brackets, so "(1, 2, 3)" becomes "1, 2, 3" before
		// splitting.
		rString = rString.Trim(new char[]
		{
			'\'',
			'"',
			'(',
			')'
		});
		string[] parts = rString.Split(new char[]
		{
			','
		});
		float x = float.Parse(parts[0].Trim());
		float y = float.Parse(parts[1].Trim());
		float z = float.Parse(parts[2].Trim());
		return new Vector3(x, y, z);
	}

	private static Vector4 StringToVector4(string rString)
	{
		rString = rString.Trim(new char[]
		{
			'\'',
			'"',
			'(',
			')'
		});
		string[] parts = rString.Split(new char[]
		{
			','
		});
		float x = float.Parse(parts[0].Trim());
		float y = float.Parse(parts[1].Trim());
		float z = float.Parse(parts[2].Trim());
		float w = float.Parse(parts[3].Trim());
		return new Vector4(x, y, z, w);
	}

	private static Quaternion StringToQuaternion(string rString)
	{
		rString = rString.Trim(new char[]
		{
			'\'',
			'"',
			'(',
			')'
		});
		string[] parts = rString.Split(new char[]
		{
			','
		});
		float x = float.Parse(parts[0].Trim());
		float y = float.Parse(parts[1].Trim());
		float z = float.Parse(parts[2].Trim());
		float w = float.Parse(parts[3].Trim());
		return new Quaternion(x, y, z, w);
	}

	/// <summary>
	/// Accepts either comma-separated floats such as "(1, 0.5, 0)", with alpha defaulting to 1, or
	/// a six-digit hex form.
	/// </summary>
	private static Color StringToColor(string rString)
	{
		Color color = Color.black;
		color.a = 1f;
		rString = rString.Trim(new char[]
		{
			'\'',
			'"',
			'(',
			')'
		});
		string[] parts = rString.Split(new char[]
		{
			','
		});
		if (parts.Length > 1)
		{
			if (parts.Length > 0)
			{
				color.r = float.Parse(parts[0].Trim());
			}
			if (parts.Length > 1)
			{
				color.g = float.Parse(parts[1].Trim());
			}
			if (parts.Length > 2)
			{
				color.b = float.Parse(parts[2].Trim());
			}
			if (parts.Length > 3)
			{
				color.a = float.Parse(parts[3].Trim());
			}
		}
		else
		{
			// The hex form skips the first character, so "#FF8000" gives r = 1, g = 128/255 ≈
			// 0.502 and b = 0.
			color.r = Convert.ToByte(rString.Substring(1, 2), 16) / 255f;
			color.g = Convert.ToByte(rString.Substring(3, 2), 16) / 255f;
			color.b = Convert.ToByte(rString.Substring(5, 2), 16) / 255f;
			color.a = 1f;
		}
		return color;
	}

	/// <summary>
	/// Reads Rect.ToString output; "(x:1.00, y:2.00, width:3.00, height:4.00)" loses "width" and
	/// "height", and each part then has its label letters, colons and spaces trimmed before
	/// parsing.
	/// </summary>
	private static Rect StringToRect(string rString)
	{
		rString = rString.Replace("width", string.Empty).Replace("height", string.Empty);
		rString = rString.Trim(new char[]
		{
			'\'',
			'"',
			'(',
			')'
		});
		string[] parts = rString.Split(new char[]
		{
			','
		});
		float x = float.Parse(parts[0].Trim(new char[]
		{
			':',
			'x',
			'y',
			'w',
			'h',
			' '
		}));
		float y = float.Parse(parts[1].Trim(new char[]
		{
			':',
			'x',
			'y',
			'w',
			'h',
			' '
		}));
		float width = float.Parse(parts[2].Trim(new char[]
		{
			':',
			'x',
			'y',
			'w',
			'h',
			' '
		}));
		float height = float.Parse(parts[3].Trim(new char[]
		{
			':',
			'x',
			'y',
			'w',
			'h',
			' '
		}));
		return new Rect(x, y, width, height);
	}

	private static Config.ConfigParam ParseConfigLine(string line)
	{
		// Comments, blank lines and lines without '=' give a nameless entry, which is returned but
		// not stored.
		Config.ConfigParam configParam = new Config.ConfigParam(line);
		if (!string.IsNullOrEmpty(configParam.name))
		{
			Config.configValues[configParam.name] = configParam;
		}
		return configParam;
	}

	public static bool Update()
	{
		// Updated is cleared on each call, so it stays true only for the frame in which a reload
		// happened.
		Config.Updated = false;
		if (Input.GetKeyDown(Config.reloadConfigKey))
		{
			Config.LoadConfig(true);
			Config.Updated = true;
			return true;
		}
		return false;
	}

	public static void LoadConfig(bool force = false)
	{
		try
		{
			if (force || !Config.initialized)
			{
				// Set before the file is read, so a missing or unreadable file still counts as
				// loaded and GetConfigValue does not retry on every call.
				Config.initialized = true;
				using (StreamReader streamReader = File.OpenText("config.txt"))
				{
					Logger.Log("Loading config...");
					while (!streamReader.EndOfStream)
					{
						Config.ParseConfigLine(streamReader.ReadLine());
					}
				}
				// Reads the reload hotkey after the file is parsed; without an entry the current
				// key (R) is kept and stored under that name.
				Config.reloadConfigKey = Config.GetConfigValue("hotkeyReloadConfig", Config.reloadConfigKey).AsKey();
			}
		}
		catch (IOException ex)
		{
			Debug.Log(ex.ToString());
		}
	}

	public static void SaveConfig()
	{
		// Copy of all known values; each entry found in the existing file is written in place and
		// removed, so only new names are left to append.
		Dictionary<string, Config.ConfigParam> remaining = new Dictionary<string, Config.ConfigParam>(Config.configValues);
		string output = string.Empty;
		try
		{
			if (File.Exists("config.txt"))
			using (StreamReader streamReader = File.OpenText("config.txt"))
			{
				while (!streamReader.EndOfStream)
				{
					string line = streamReader.ReadLine();
					Config.ConfigParam configParam = new Config.ConfigParam(line);
					if (!string.IsNullOrEmpty(configParam.name) && remaining.ContainsKey(configParam.name))
					{
						output += remaining[configParam.name].ToString();
						remaining.Remove(configParam.name);
					}
					else
					{
						// Comments, blank lines and unknown names are kept as they were.
						output += line;
					}
					output += "\r\n";
				}
			}
			foreach (Config.ConfigParam configParam in remaining.Values)
			{
				output += configParam.ToString() + "\r\n";
			}
			using (StreamWriter streamWriter = File.CreateText("config.txt"))
			{
				streamWriter.Write(output);
				streamWriter.Flush();
			}
		}
		catch (IOException ex)
		{
			Debug.Log("Error saving config:\n" + ex.ToString());
		}
	}

	private static bool initialized = false;

	public static Dictionary<string, Config.ConfigParam> configValues = new Dictionary<string, Config.ConfigParam>();

	public static bool Updated = false;

	private static KeyCode reloadConfigKey = KeyCode.R;

	[Serializable]
	public class ConfigParam
	{
		/// <summary>
		/// Splits at the first '=' only, so "a=b=c" gives the name "a" and the value "b=c"; names
		/// and values are trimmed.
		/// </summary>
		public ConfigParam(string line)
		{
			if (string.IsNullOrEmpty(line))
			{
				return;
			}
			string[] parts = line.Split(new char[]
			{
				'='
			}, 2);
			// A line whose first non-blank character is '#' is a comment and leaves name and value
			// null.
			if (parts.Length > 0 && parts[0].Trim().Length > 0 && parts[0].Trim()[0] == '#')
			{
				return;
			}
			if (parts.Length == 2)
			{
				this.name = parts[0].Trim();
				this.value = parts[1].Trim();
			}
		}

		public ConfigParam(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		public override string ToString()
		{
			return this.name + "=" + this.value;
		}

		public bool AsBool()
		{
			return bool.Parse(this.value);
		}

		public int AsInt()
		{
			return int.Parse(this.value);
		}

		public float AsFloat()
		{
			return float.Parse(this.value);
		}

		public Vector3 AsVector3()
		{
			return Config.StringToVector3(this.value);
		}

		public Vector4 AsVector4()
		{
			return Config.StringToVector4(this.value);
		}

		public Rect AsRect()
		{
			return Config.StringToRect(this.value);
		}

		public string[] AsList()
		{
			return this.value.Split(new char[]
			{
				','
			});
		}

		public Color AsColor()
		{
			return Config.StringToColor(this.value);
		}

		/// <summary>
		/// An unknown key name is logged and yields KeyCode.None instead of throwing.
		/// </summary>
		public KeyCode AsKey()
		{
			KeyCode result;
			try
			{
				result = (KeyCode)Enum.Parse(typeof(KeyCode), this.value);
			}
			catch
			{
				Logger.Log("Ivalid KeyCode: " + this.name + "=" + this.value);
				result = KeyCode.None;
			}
			return result;
		}

		public string AsString()
		{
			return this.value;
		}

		public string name;

		public string value;
	}
}
