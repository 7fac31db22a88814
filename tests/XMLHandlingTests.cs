/*
 * Checks XMLHandling against small IED documents written to temporary files. Each test loads a
 * document through Load, calls one job and compares the result field by field, including the
 * parent links between modules, channels and signals. The shared TwoIeds document serves the
 * signal, unknown-type and tag-text tests.
 */
using System;
using System.Collections;
using System.IO;

using DRAVEVIO.FI.SignalMonitoringDispatcher;
using DRAVEVIO.PCM.Utility.Exceptions;
using Xunit;

namespace SignalMonitoringDispatcherTests
{
	//-------------------------------------------------------------
	/// <summary>
	/// 	Tests of the jobs of XMLHandling and the rules they rest on
	/// </summary>
	//-------------------------------------------------------------
	public class XMLHandlingTests
	{
		private static XMLHandling Load(string xml)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, xml);
			XMLHandling handler = new XMLHandling(path);
			// The file is deleted right after construction and later calls still succeed, so the
			// constructor must read the whole document at once.
			File.Delete(path);
			return handler;
		}

		/// <summary>
		/// Type B carries a bare signal and keeps its Description inside Set, after the one of type
		/// A, so the first Description in document order is 'first'.
		/// </summary>
		private const string TwoIeds =
			"<Root><IED type='A'><Set><Signal name='S1'><ConfigReference>FB.I</ConfigReference>" +
			"<NumberOfDigits>4</NumberOfDigits><NumberOfDigitsAfterComma>2</NumberOfDigitsAfterComma><Unit>A</Unit></Signal>" +
			"</Set><Description>first</Description></IED>" +
			"<IED type='B'><Set><Signal name='S2'/><Description>second</Description></Set></IED></Root>";

		[Fact]
		public void LoadOfMissingFileLeavesHandlerWithNoIed()
		{
			// A missing file does not throw here; the failure shows only later, as an unsupported
			// IED type.
			XMLHandling handler = new XMLHandling(Path.Combine(Path.GetTempPath(), "no-such-ied-file.xml"));
			PCMToolException e = Assert.Throws<PCMToolException>(() => handler.GetSignals("A"));
			Assert.Equal("Unsupported IED type: A", e.Message);
		}

		[Fact]
		public void GetSignalsReturnsTheSignalsOfTheType()
		{
			XMLHandling handler = Load(TwoIeds);
			Assert.Equal("S2", Assert.Single(handler.GetSignals("B")).Name);
			Signal s = Assert.Single(handler.GetSignals("A"));
			Assert.Equal(("S1", "FB.I", 4, 2, "A"), (s.Name, s.ConfigReference, s.NumberOfDigits, s.NumberOfDigitsAfterComma, s.Unit));
		}

		[Fact]
		public void GetSignalsReadsEmptyDigitsAsDefaultsAndSkipsUnknownTags()
		{
			// Empty digit tags are expected to read as 1 and 0, and the unknown Other tag to be
			// passed over without losing the Unit after it.
			Signal s = Load("<Root><IED type='A'><Set><Signal name='S'><NumberOfDigits/><NumberOfDigitsAfterComma/>" +
				"<Other>x</Other><Unit>V</Unit></Signal></Set></IED></Root>").GetSignals("A")[0];
			Assert.Equal((1, 0, "V"), (s.NumberOfDigits, s.NumberOfDigitsAfterComma, s.Unit));
		}

		[Fact]
		public void GetModulesMakesAChannelPerSignal()
		{
			Hashtable forceHash = new Hashtable();
			// The two signals of one channel are expected to come back as two channels named C1,
			// each with one signal, and the XML comment must add nothing; lowercase 'analog' still
			// yields Analog.
			Module[] modules = Load("<Root><IED type='A'/><Module name='01AIM' type='AI' slot='3'><!-- AI card -->" +
				"<Channel name='C1' type='analog' refFB='FB1'><Signal name='S1'><Unit>A</Unit></Signal><Signal name='S2'/></Channel>" +
				"</Module></Root>").GetModules("A", new ArrayList { "AIM", "FB1" }, ref forceHash);
			Module m = Assert.Single(modules);
			Assert.Equal(("01AIM", "AI", "3", 2), (m.Name, m.Type, m.Slot, m.Channels.Length));
			for (int k = 0; k < 2; k++)
			{
				Channel c = m.Channels[k];
				Assert.Equal(("C1", ChannelType.Analog, "S" + (k + 1)), (c.Name, c.Type, Assert.Single(c.Signals).Name));
				Assert.Same(m, c.Parent);
				Assert.Same(c, c.Signals[0].Parent);
			}
			Assert.Equal("A", m.Channels[0].Signals[0].Unit);
		}

		[Fact]
		public void GetModulesKeepsModulesByShortNameWithAUsedChannel()
		{
			Hashtable forceHash = new Hashtable();
			// Trace: 01AIM stays because AIM is listed, keeping only C1 because FB2 is not; 02BIM
			// stays through the IED's BIM entry; 03XIM goes since only its full name is listed;
			// 04DIM goes because its one channel refers to the unlisted FB2.
			Module[] modules = Load("<Root><IED type='A'><FB>BIM</FB></IED>" +
				"<Module name='01AIM'><Channel name='C1' type='Binary' refFB='FB1'><Signal name='S1'/></Channel>" +
				"<Channel name='C2' type='Binary' refFB='FB2'><Signal name='S2'/></Channel></Module>" +
				"<Module name='02BIM'><Channel name='C3' type='Binary'><Signal name='S3'/></Channel></Module>" +
				"<Module name='03XIM'><Channel name='C4' type='Binary'><Signal name='S4'/></Channel></Module>" +
				"<Module name='04DIM'><Channel name='C5' type='Binary' refFB='FB2'><Signal name='S5'/></Channel></Module>" +
				"</Root>").GetModules("A", new ArrayList { "AIM", "DIM", "03XIM", "FB1" }, ref forceHash);
			Assert.Equal(new[] { "01AIM", "02BIM" }, Array.ConvertAll(modules, m => m.Name));
			Assert.Equal("C1", Assert.Single(modules[0].Channels).Name);
		}

		[Fact]
		public void GetModulesOfAnUnknownTypeThrows()
		{
			Hashtable forceHash = new Hashtable();
			Assert.Throws<PCMToolException>(() => Load(TwoIeds).GetModules("C", new ArrayList(), ref forceHash));
		}

		[Fact]
		public void GetFirstInnerTextReadsTheFirstTag()
		{
			Assert.Equal("first", Load(TwoIeds).GetFirstInnerText("Description"));
		}

		[Fact]
		public void GetFirstInnerTextIsEmptyWithoutTag()
		{
			// A missing tag yields an empty string rather than null or an exception.
			Assert.Equal("", Load(TwoIeds).GetFirstInnerText("Missing"));
		}

		[Fact]
		public void DestroyHandlerReleasesTheDocument()
		{
			XMLHandling handler = Load(TwoIeds);
			handler.DestroyHandler();
			// Once destroyed, the handler holds no document, so DestroyHandler must be the last
			// call.
			Assert.Throws<NullReferenceException>(() => handler.GetFirstInnerText("Description"));
		}
	}
}
