/*
 * Reads an XML description of IED types and turns it into Signal arrays and Module arrays with
 * their Channels. The constructor loads the file once into a document that every query method
 * reads, and DestroyHandler drops that document, so DestroyHandler has to be the last call on an
 * instance. GetSignals and GetModules both start by finding the first IED element whose type
 * attribute equals the requested type, and they throw PCMToolException when no element matches.
 * GetModules then picks Module elements from the whole document by a name suffix and by refFB
 * references checked against names the caller passes in. Most bad child content is caught node by
 * node, so parsing goes on and the affected fields keep their defaults or stay unset.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.Resources;

using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.Utility.Resources;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.FI.SignalMonitoringDispatcher
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	XML handler for the Signal and Module information
	/// </summary>
	//-------------------------------------------------------------
	public class XMLHandling
	{
		//-------------------------------------------------------------
		/// <summary>
		/// 	Loading resource file for SignalMonitoringDispatcher
		/// </summary>
		//-------------------------------------------------------------
		private static ResourceManager resourceManager = new ResourceManager("SignalMonitoringDispatcher.Dyn_XMLHandling", Assembly.GetExecutingAssembly());
		/// <summary>
		/// This document is shared by all query methods and is filled only by the constructor.
		/// </summary>
		private XmlDocument xDoc = new XmlDocument();
		/// -------------------------------------------------------------
		/// <summary>
		/// 	: Initializer for XML where the path for the file
		/// </summary>
		/// <param name="XMLpath"> XML file </param>
		/// <returns> Not specified. </returns>
		/// <remarks>
		/// </remarks>
		//-------------------------------------------------------------
		public XMLHandling(String XMLpath)
		{
			try
			{
				xDoc.Load(XMLpath);
			}
			catch (Exception e)
			{
				// The exception is not rethrown, so the object is still created. The document then
				// has no elements, and a later GetSignals or GetModules call ends in the
				// unsupportedIEDType exception.
				new PCMToolMessage(resourceManager.GetString("initFailed")+": "+e.Message,Category.Message);
			}
		}
		/// -------------------------------------------------------------
		/// <summary>
		/// 	Get the signal set which is valid for the type of IED defined in iedType
		/// </summary>
		/// <param name="iedType"> Compatible IED types </param>
		/// <returns> Not specified. </returns>
		/// <remarks>
		/// </remarks>
		//-------------------------------------------------------------
		public Signal[] GetSignals(string iedType)
		{
			XmlNodeList nodeList = xDoc.GetElementsByTagName("IED");
			XmlNode ied = null;
			foreach (XmlNode temp in nodeList)
			{
				try
				{
					// An IED element with no type attribute causes a NullReferenceException here,
					// which the empty catch swallows, so that element is skipped.
					if (temp.Attributes["type"].Value == iedType )
					{
						ied = temp;
						break;
					}
				}
				catch {}
			}
			if (ied == null)
			{
				throw new PCMToolException(resourceManager.GetString("unsupportedIEDType") + ": " + iedType);
			}
			// GetElementsByTagName returns descendants at any depth, so Signal elements nested
			// deeper under the IED are collected too. The array length equals that count.
			nodeList = ((XmlElement)ied).GetElementsByTagName("Signal");
			Signal[] signalArray = new Signal[nodeList.Count];
			int i = 0;
			foreach (XmlNode temp in nodeList)
			{
				signalArray[i] = new Signal();
				// Each Signal element must have a name attribute. This line is outside the try, so
				// a missing attribute lets the exception escape.
				signalArray[i].Name = temp.Attributes["name"].Value;
				foreach (XmlNode childnode in temp.ChildNodes)
				{
					try
					{
						switch (childnode.Name)
						{
							case "ConfigReference":
								signalArray[i].ConfigReference = childnode.InnerXml;
								break;
							case "NumberOfDigits":
								// An empty element defaults to one digit. For example,
								// <NumberOfDigits/> gives 1 and <NumberOfDigits>4</NumberOfDigits>
								// gives 4.
								if(childnode.InnerXml == "") signalArray[i].NumberOfDigits = 1;
								else signalArray[i].NumberOfDigits = Convert.ToInt32(childnode.InnerXml);
								break;
							case "NumberOfDigitsAfterComma":
								if(childnode.InnerXml == "") signalArray[i].NumberOfDigitsAfterComma = 0;
								else signalArray[i].NumberOfDigitsAfterComma = Convert.ToInt32(childnode.InnerXml);
								break;
							case "Unit":
								signalArray[i].Unit = childnode.InnerXml;
								break;
							default:
								//Wrong tagname
								throw new PCMToolException(resourceManager.GetString("invalidXMLFile"));
						}
					}
					catch
					{
						// An unknown tag name or a non-numeric value lands here. The loop then
						// moves to the next child, and the property keeps whatever it held before.
						new PCMToolException(resourceManager.GetString("invalidXMLFile"));
					}
				}
				i++;
			}
			return signalArray;
		}
		/// <summary>
		/// 	Gets the modules of the iedType. Checks also if the link is valid
		/// </summary>
		/// <param name="iedType"> IED type </param>
		/// <param name="validNames"> Valid function block names </param>
		/// <param name="forceHash"> Force hashtable </param>
		/// <returns> Not specified. </returns>
		/// <remarks>
		/// </remarks>
		//-------------------------------------------------------------
		public Module[] GetModules(string iedType, ArrayList validNames, ref Hashtable forceHash)
		{
			XmlNodeList nodeList = xDoc.GetElementsByTagName("IED");
			XmlNode ied = null;
			foreach (XmlNode temp in nodeList)
			{
				try
				{
					if (temp.Attributes["type"].Value == iedType )
					{
						ied = temp;
						break;
					}
				}
				catch {}
			}
			if (ied == null)
			{
				throw new PCMToolException(resourceManager.GetString("unsupportedIEDType") + ": " + iedType);
			}
			ArrayList safeArrayList = new ArrayList();

			// Collects the inner XML of every direct child of the matched IED. A Module is
			// accepted when its name suffix appears in this list or in validNames.
			foreach (XmlNode temp in ied.ChildNodes)
				safeArrayList.Add(temp.InnerXml);

			ied = null;
			nodeList = null;



			// Modules are searched across the whole document, not only inside the matched IED.
			nodeList = xDoc.GetElementsByTagName("Module");
			ArrayList tempArray = new ArrayList();
			ArrayList tempNames = new ArrayList();

			string n = "";

			foreach (XmlNode temp in nodeList)
			{
				if ( temp.Attributes["name"] != null && temp.Attributes["name"].Value.Length>2 )
				{
					// The first two characters of the name are dropped before matching. For
					// example, "XYabc" matches on "abc". Names of two characters or fewer are
					// ignored.
					n = temp.Attributes["name"].Value.Substring(2);
					if (safeArrayList.Contains(n) || validNames.Contains(n) )
						if (!tempNames.Contains(n))
						{
							bool validChild = false;
							if (temp.ChildNodes != null)
							{
								foreach (XmlNode childNode in temp.ChildNodes)
								{
									// A child element without refFB always counts as used; with
									// refFB it counts only when validNames lists that block. A
									// module with no used child is dropped.
									if ( childNode is XmlElement && (childNode.Attributes["refFB"] == null || validNames.Contains(childNode.Attributes["refFB"].Value)))
									{
										validChild = true;
										break;
									}
								}
							}
							if (validChild)
							{
								tempArray.Add(temp);
								tempNames.Add(n);
							}
						}
				}
			}



			nodeList = null;
			safeArrayList = null;
			n = null;



			Module[] moduleArray = new Module[tempArray.Count];
			int i = 0;
			int j = 0;
			foreach (XmlNode nodeModule in tempArray)
			{
				if (nodeModule.Name == "Module")
				{
					moduleArray[i] = new Module();
					j = 0;

					// Sums the child nodes of every used element child, counting nodes of any
					// kind. This gives an upper bound on the number of Channels to allocate.
					foreach (XmlNode nodeModuleChild in nodeModule.ChildNodes)
						if ( nodeModuleChild is XmlElement && (nodeModuleChild.Attributes["refFB"] == null || validNames.Contains(nodeModuleChild.Attributes["refFB"].Value)))
							j += nodeModuleChild.ChildNodes.Count;

					Channel[] channelArray = new Channel[j];
					j = 0;
					foreach (XmlNode nodeChannel in nodeModule.ChildNodes)
					{
						if (nodeChannel.Name == "Channel")
						{
							// Applies the same refFB rule that was used to accept the module.
							if ( nodeChannel.Attributes["refFB"] == null || validNames.Contains(nodeChannel.Attributes["refFB"].Value))
							{
								foreach (XmlNode nodeSignal in nodeChannel.ChildNodes)
								{
									if (nodeSignal.Name == "Signal")
									{
										// Every Signal becomes its own Channel holding exactly one
										// signal. For example, a Channel element with three
										// Signals produces three Channel objects that share the
										// same name and type.
										Channel FBC = new Channel();
										Signal tSig = new Signal();
										foreach (XmlNode temp in nodeSignal.ChildNodes)
										{
											try
											{
												switch (temp.Name)
												{
													case "ConfigReference":
														tSig.ConfigReference = temp.InnerXml;
														break;
													case "NumberOfDigits":
														if(temp.InnerXml == "") tSig.NumberOfDigits = 1;
														else tSig.NumberOfDigits = Convert.ToInt32(temp.InnerXml);
														break;
													case "NumberOfDigitsAfterComma":
														if(temp.InnerXml == "") tSig.NumberOfDigitsAfterComma = 0;
														else tSig.NumberOfDigitsAfterComma = Convert.ToInt32(temp.InnerXml);
														break;
													case "Unit":
														tSig.Unit = temp.InnerXml;
														break;
													default:
														//Wrong tagname
														new PCMToolMessage(resourceManager.GetString("invalidXMLFile")+" "+resourceManager.GetString("undefinedNodeInSignal")+": "+temp.Name,Category.Message);
														break;
												}
											}
											catch (Exception)
											{
												// A non-numeric digit count ends up here, and the
												// field keeps its default.
												new PCMToolException(resourceManager.GetString("invalidXMLFile")+" "+resourceManager.GetString("undefinedNodeInSignal")+": "+temp.Name,Category.Message);
											}
										}
										try
										{
											tSig.Name = nodeSignal.Attributes["name"].Value;
										}
										catch
										{
											new PCMToolException(resourceManager.GetString("invalidXMLFile")+" "+resourceManager.GetString("signalValueNotDefined"));
										}
										tSig.Parent = FBC;
										try
										{
											FBC.Name = nodeChannel.Attributes["name"].Value;
											// The parse ignores case. Name is assigned before
											// Type, so a missing or unmatched type attribute still
											// leaves the channel named.
											FBC.Type = (ChannelType)Enum.Parse(typeof(ChannelType), nodeChannel.Attributes["type"].Value ,true);
										}
										catch
										{
											new PCMToolException(resourceManager.GetString("invalidXMLFile")+" "+resourceManager.GetString("channelAttributeMissing"));
										}
										FBC.Signals = new Signal[1]{tSig};
										FBC.Parent = moduleArray[i];
										channelArray[j] = FBC;
										j++;
									}
									else
									{
										new PCMToolException(resourceManager.GetString("invalidXMLFile")+" "+resourceManager.GetString("onlySignalsInChannel"));
									}
								}
							}
						}
						else
						{
							new PCMToolException(resourceManager.GetString("invalidXMLFile")+" "+resourceManager.GetString("onlyChannelsInModules"));
						}
					}
					try
					{
						// Stores the full name attribute, including the two characters that were
						// dropped for matching. If one attribute is missing, the ones assigned
						// before it are kept.
						moduleArray[i].Name = nodeModule.Attributes["name"].Value;
						moduleArray[i].Type = nodeModule.Attributes["type"].Value;
						moduleArray[i].Slot = nodeModule.Attributes["slot"].Value;
					}
					catch
					{
						new PCMToolException(resourceManager.GetString("invalidXMLFile")+" "+resourceManager.GetString("moduleAttributesNotDefined"));
					}
					// Children that are not Signals make no Channel, so the array is cut to those made.
					Array.Resize(ref channelArray, j);
					moduleArray[i].Channels = channelArray;
					i++;
				}
			}
			tempArray = null;
			return moduleArray;
		}
		/// -------------------------------------------------------------
		/// <summary>
		/// 	Gets the text inside the tag defined in text
		/// </summary>
		/// <param name="text"> Tag name </param>
		/// <returns> Not specified. </returns>
		/// <remarks>
		/// </remarks>
		//-------------------------------------------------------------
		public string GetFirstInnerText(string text)
		{

			// Returns the text of the first matching element in document order. InnerText joins
			// the text of all its descendants.
			XmlNodeList nodeList = xDoc.GetElementsByTagName(text);

			if (nodeList.Count>0)
			{
				try
				{
					return nodeList[0].InnerText;
				}
				catch {}
			}
			// An empty string is returned both when the tag is absent and when the element has no
			// text, so a caller cannot tell these cases apart.
			return "";
		}
		/// -------------------------------------------------------------
		/// <summary>
		/// 	Removes the XML handle
		/// </summary>
		/// <returns> Not specified. </returns>
		/// <remarks>
		/// </remarks>
		//-------------------------------------------------------------
		public void DestroyHandler()
		{
			// After this call, every query method dereferences a null document.
			xDoc=null;
		}
	}
}
