/*
 * Holds spectral reflectance curves keyed by measurement angle in a SortedList, so enumeration,
 * Keys, Values and the positional indexer all follow Angle order. Lookups by angle go through
 * Contains. When ang45as105 or ang45as110 is asked for and only the other one is stored, Contains
 * calls Convert105and110 to derive the missing curve with a per-band linear map and add it. So
 * reading this[angle] or calling Contains can grow the collection, and Count and positional
 * indexes may change after a lookup. Create105 and Create110 each read the stored sibling curve,
 * so they must only run when it is present.
 */
using System.Collections;
using System.Collections.Generic;


namespace LorlaVik
{
    /// <summary>
    /// Container of spectral reflectance curves, key - measurement angle
    /// </summary>
    public class SpectralCurves : IEnumerable<KeyValuePair<Angle, SpectralCurve> >
    {
		/// <summary>
		/// Sorted by Angle; SortedList.Add throws on a duplicate key, so each angle holds at most
		/// one curve.
		/// </summary>
		SortedList<Angle, SpectralCurve> curves = new SortedList<Angle, SpectralCurve>();

	    /// <summary>
	    /// Yields pairs in ascending Angle order, including any curves already derived by
	    /// conversion.
	    /// </summary>
	    public IEnumerator<KeyValuePair<Angle, SpectralCurve> > GetEnumerator()
	    {
            return curves.GetEnumerator();
        }

	    IEnumerator IEnumerable.GetEnumerator()
	    {
		    return curves.GetEnumerator();
	    }

        /// <summary>
        /// Read from the SortedList in Angle order; position i in Values pairs with position i in
        /// Keys.
        /// </summary>
        public IList<SpectralCurve> Values
        {
            get { return curves.Values; }
        }

        public IList<Angle> Keys
        {
            get { return curves.Keys; }
        }

		/// <summary>
		/// Positional access picks the i-th angle in sorted order and looks it up, and an index
		/// outside 0..Count-1 throws from Keys. Unlike the angle indexer, it never derives a
		/// missing curve.
		/// </summary>
		public SpectralCurve this[int index] {
			get { return curves[curves.Keys[index]]; }
		}

	    public SpectralCurve this[Angle angle]
	    {
		    get 
            {
                // Stays null when the angle is absent, so callers get null instead of an
                // exception. Contains runs first, which gives it the chance to derive a 45/105 or
                // 45/110 curve from its sibling.
                SpectralCurve result = null;
                if (Contains(angle))
                    result = curves[angle];

                return result;
            }
	    }

        public SpectralCurve CurvesByAngleID(int angleId)
        {
            // Casts the integer straight to Angle, so the number must be a value of that enum;
            // lookup and null-on-missing follow the angle indexer.
            return this[(Angle)angleId];
        }

        public int Count
        {
            get { return curves.Count; }
        }

        public void Add(Angle angle, SpectralCurve curve)
        {
            // Throws from SortedList when the angle is already stored, including one that
            // Convert105and110 added earlier.
            curves.Add(angle, curve);
        }

        public bool Contains(Angle angle)
        {
            bool result = curves.ContainsKey(angle);

            //в перечне углов 45/105 и 45/110 вместо должен быть один
            if (!result)
            {
                // Only the 45/105 and 45/110 pair triggers conversion, and only when the other
                // member of the pair is stored. For example, asking for ang45as105 with only
                // ang45as110 present adds a derived ang45as105 and then returns true.
                if ((angle == Angle.ang45as105 && curves.ContainsKey(Angle.ang45as110)) ||
                     angle == Angle.ang45as110 && curves.ContainsKey(Angle.ang45as105))
                    Convert105and110();

                // Rechecked because the conversion above may have just added the requested key.
                result = curves.ContainsKey(angle);
            }

            return result;
        }

        public bool Contains(int angleId)
        {
            // Same cast rule as CurvesByAngleID.
            return Contains((Angle)angleId);
        }

        public void Clear()
        {
            // Also drops any curves derived by conversion; a later Contains for a missing member
            // of the pair will derive it again.
            curves.Clear();
        }

        /// <summary>
        /// преобразовать один из углов в требуемый в случае изначально отличающихся углов измерения
        /// </summary>
        public void Convert105and110()
        {
            // At most one branch adds a curve: after the first runs both keys exist, so the second
            // test fails. If both or neither key is present, nothing changes.
            if (curves.ContainsKey(Angle.ang45as110) && !curves.ContainsKey(Angle.ang45as105))
                Create105();

            if (curves.ContainsKey(Angle.ang45as105) && !curves.ContainsKey(Angle.ang45as110))
                Create110();
        }

        private void Create105()
        {
            // Indexes 0 to 30 are written, so SPECTRAL_WAVELENGTH_COUNT and the source curve's
            // ReflectanceMeasured must have at least 31 entries; any further entries stay 0.
            double[] ref_measured = new double[Constants.SPECTRAL_WAVELENGTH_COUNT];
            SpectralCurve curv = curves[Angle.ang45as110];

            // Each band has its own offset and gain: new = a + b * measured. For band 0, a
            // measured 0.5 gives about 0.0000292 + 0.99865 * 0.5 ≈ 0.49935.
            ref_measured[0] = 0.0000292236701395903 + 0.998648605598870 * curv.ReflectanceMeasured[0];
            ref_measured[1] = -0.0000339524498961224 + 1.00077788949204 * curv.ReflectanceMeasured[1];
            ref_measured[2] = -0.0000145739487834775 + 1.01430992928164 * curv.ReflectanceMeasured[2];
            ref_measured[3] = 0.0000766214892282834 + 0.982383634080870 * curv.ReflectanceMeasured[3];
            ref_measured[4] = -0.0000422672702376093 + 1.01119821582578 * curv.ReflectanceMeasured[4];
            ref_measured[5] = -0.0000480669926462284 + 1.00950795568653 * curv.ReflectanceMeasured[5];
            ref_measured[6] = -0.0000402851337168330 + 1.01073824069039 * curv.ReflectanceMeasured[6];
            ref_measured[7] = -0.000143217890072847 + 1.01020190183359 * curv.ReflectanceMeasured[7];
            ref_measured[8] = -0.000125779530622649 + 1.00562439948414 * curv.ReflectanceMeasured[8];
            ref_measured[9] = 0.0000503644044478393 + 1.00352784907827 * curv.ReflectanceMeasured[9];
            ref_measured[10] = 0.0000120421887462209 + 1.00655347900734 * curv.ReflectanceMeasured[10];
            ref_measured[11] = -0.0000157604463505271 + 1.00580356868256 * curv.ReflectanceMeasured[11];
            ref_measured[12] = 0.000204170780493123 + 1.00426408723193 * curv.ReflectanceMeasured[12];
            ref_measured[13] = 0.000289229182333147 + 0.993559460743093 * curv.ReflectanceMeasured[13];
            ref_measured[14] = 0.000263785732843528 + 1.00053107686852 * curv.ReflectanceMeasured[14];
            ref_measured[15] = 0.000275570102856890 + 0.997536994544370 * curv.ReflectanceMeasured[15];
            ref_measured[16] = 0.000116830346207839 + 0.993965269230540 * curv.ReflectanceMeasured[16];
            ref_measured[17] = 0.000215808711703228 + 0.983669623529618 * curv.ReflectanceMeasured[17];
            ref_measured[18] = 0.000143167043447731 + 0.976771600239270 * curv.ReflectanceMeasured[18];
            ref_measured[19] = -0.0000151609942938056 + 0.982306389558314 * curv.ReflectanceMeasured[19];
            ref_measured[20] = 0.000146819264803101 + 0.991969224503255 * curv.ReflectanceMeasured[20];
            ref_measured[21] = 0.0000737038132995047 + 0.990841016679655 * curv.ReflectanceMeasured[21];
            ref_measured[22] = -0.000276770567216792 + 0.993547367501175 * curv.ReflectanceMeasured[22];
            ref_measured[23] = 0.000000147352060037694 + 0.994316203200078 * curv.ReflectanceMeasured[23];
            ref_measured[24] = 0.000134520598483546 + 0.993264365090322 * curv.ReflectanceMeasured[24];
            ref_measured[25] = 0.000299080089001411 + 0.990759150201959 * curv.ReflectanceMeasured[25];
            ref_measured[26] = 0.000459588946990183 + 0.993745341397615 * curv.ReflectanceMeasured[26];
            ref_measured[27] = 0.000607808512822031 + 0.989101840747930 * curv.ReflectanceMeasured[27];
            ref_measured[28] = 0.000751454303479791 + 0.987665879520188 * curv.ReflectanceMeasured[28];
            ref_measured[29] = 0.000794793879789369 + 0.988087679951284 * curv.ReflectanceMeasured[29];
            ref_measured[30] = 0.000613261761413124 + 0.995739324954731 * curv.ReflectanceMeasured[30];
            // The derived curve copies illuminant and observer types from the source and passes
            // false for the two trailing flags. Storing it under ang45as105 is what lets the
            // recheck in Contains find it.
            curves.Add(Angle.ang45as105, new SpectralCurve(ref_measured, curv.IllumninantType, curv.ObserverType, false, false));
        }

        private void Create110()
        {
            // Mirror of Create105 with the roles swapped: it reads the stored ang45as105 curve and
            // builds an ang45as110 one, with the same 31-entry requirement.
            double[] ref_measured = new double[Constants.SPECTRAL_WAVELENGTH_COUNT];
            SpectralCurve curv = curves[Angle.ang45as105];

            // Same per-band form a + b * measured, with its own coefficient set. For band 0, a
            // measured 0.5 gives about -0.0000120 + 1.00042 * 0.5 ≈ 0.50020.
            ref_measured[0] = -0.0000120426506661028 + 1.00042294109798 * curv.ReflectanceMeasured[0];
            ref_measured[1] = 0.0000775742215460061 + 0.997216309910878 * curv.ReflectanceMeasured[1];
            ref_measured[2] = 0.0000726648399839410 + 0.983342353401855 * curv.ReflectanceMeasured[2];
            ref_measured[3] = -0.0000176400148889629 + 1.01531947642305 * curv.ReflectanceMeasured[3];
            ref_measured[4] = 0.000107994832293925 + 0.986165328417793 * curv.ReflectanceMeasured[4];
            ref_measured[5] = 0.000124481380037692 + 0.987445187487010 * curv.ReflectanceMeasured[5];
            ref_measured[6] = 0.000125831337050246 + 0.985931973521499 * curv.ReflectanceMeasured[6];
            ref_measured[7] = 0.000265408488166021 + 0.985097165559791 * curv.ReflectanceMeasured[7];
            ref_measured[8] = 0.000383315025899001 + 0.984896317172630 * curv.ReflectanceMeasured[8];
            ref_measured[9] = 0.000343035739020579 + 0.982867813710903 * curv.ReflectanceMeasured[9];
            ref_measured[10] = 0.000353901252864201 + 0.981402779195748 * curv.ReflectanceMeasured[10];
            ref_measured[11] = 0.000316765754887406 + 0.984632238999035 * curv.ReflectanceMeasured[11];
            ref_measured[12] = 0.0000845821691280420 + 0.986935406251286 * curv.ReflectanceMeasured[12];
            ref_measured[13] = -0.000278526530627954 + 1.00625500796322 * curv.ReflectanceMeasured[13];
            ref_measured[14] = -0.0000685007117314333 + 0.997308960263740 * curv.ReflectanceMeasured[14];
            ref_measured[15] = -0.0000685007117314333 + 0.997308960263740 * curv.ReflectanceMeasured[15];
            ref_measured[16] = 0.0000741675860123691 + 1.00149633416672 * curv.ReflectanceMeasured[16];
            ref_measured[17] = -0.000205422100725076 + 1.00578563408975 * curv.ReflectanceMeasured[17];
            ref_measured[18] = 0.000403802227549521 + 1.01216503956606 * curv.ReflectanceMeasured[18];
            ref_measured[19] = 0.000416271136136495 + 1.01069617764333 * curv.ReflectanceMeasured[19];
            ref_measured[20] = -0.000119357041135624 + 1.00764206821320 * curv.ReflectanceMeasured[20];
            ref_measured[21] = -0.0000385034940004273 + 1.00871563854471 * curv.ReflectanceMeasured[21];
            ref_measured[22] = 0.000936219955274063 + 0.998756469906883 * curv.ReflectanceMeasured[22];
            ref_measured[23] = 0.000955318383221732 + 0.995305843472519 * curv.ReflectanceMeasured[23];
            ref_measured[24] = 0.00112441840858543 + 0.993570603920184 * curv.ReflectanceMeasured[24];
            ref_measured[25] = -0.000525728326402823 + 1.01082802203276 * curv.ReflectanceMeasured[25];
            ref_measured[26] = -0.000541620782195436 + 1.00958218127643 * curv.ReflectanceMeasured[26];
            ref_measured[27] = 0.00177300166710395 + 0.985905074441973 * curv.ReflectanceMeasured[27];
            ref_measured[28] = -0.000650829815752867 + 1.01120140545062 * curv.ReflectanceMeasured[28];
            ref_measured[29] = -0.000694220960624935 + 1.01077727561129 * curv.ReflectanceMeasured[29];
            ref_measured[30] = 0.00250302115514378 + 0.972997866294749 * curv.ReflectanceMeasured[30];
            // Once stored, this curve sits in the list like a measured one: it is enumerated,
            // counted and returned by lookups. Convert105and110 then does nothing more, because
            // both keys exist.
            curves.Add(Angle.ang45as110, new SpectralCurve(ref_measured, curv.IllumninantType, curv.ObserverType, false, false));
        }

    }
}
