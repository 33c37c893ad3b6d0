/*
 * Names vehicle body sections with numbers 1 to 31 and no gaps; the right side uses 1–12, the
 * centre 13–19 and the left 20–31.
 */
namespace CalveTor.Carbon
{
    public enum VehicleDamageSection
    {
        RightFrontBumper = 2,
        RightFrontFender = 3,
        RightFrontWheel = 4,
        RightFrontWindow = 5,
        /// <summary>
        /// Each left section number is its right-side counterpart plus 19, for example
        /// RightFrontBumper 2 becomes LeftFrontBumper 21.
        /// </summary>
        LeftFrontBumper = 21,
        RightFrontHeadlight = 1,
        RightRearBumper = 11,
        RightRearWheel = 10,
        RightRearFender = 9,
        RightRearDoor = 8,
        RightRearWindow = 7,
        RightFrontDoor = 6,
        LeftRearBrakeLight = 31,
        LeftRearBumper = 30,
        LeftRearWheel = 29,
        LeftRearFender = 28,
        LeftRearDoor = 27,
        LeftRearWindow = 26,
        LeftFrontDoor = 25,
        LeftFrontWindow = 24,
        LeftFrontWheel = 23,
        LeftFrontFender = 22,
        LeftFrontHeadlight = 20,
        RearBumper = 19,
        RearBoot = 18,
        RearWindow = 17,
        Roof = 16,
        FrontWindscreen = 15,
        FrontBonnet = 14,
        FrontBumper = 13,
        RightRearBrakeLight = 12
    }
}
