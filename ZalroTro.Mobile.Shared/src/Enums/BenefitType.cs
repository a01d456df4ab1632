/*
 * Lists eleven benefit kinds with explicit values 0 to 10, so reordering the lines does not
 * renumber them. Each member carries two System.ComponentModel attributes: Category holds a short
 * label and Description holds a long explanatory paragraph. Code that shows these must read
 * CategoryAttribute for the title and DescriptionAttribute for the body; the enum names themselves
 * are not meant for display.
 */
using System.ComponentModel;

namespace ZalroTro.Mobile.Shared.Enums
{
    public enum BenefitType
    {
        /// <summary>
        /// Medical lists Category before Description, while every other member lists Description
        /// first. Attribute order has no effect when the attributes are looked up by type.
        /// </summary>
        [Category("Medical")]
        [Description("Employer-sponsored Health Insurance is a health policy selected and purchased by your employer and offered to eligible employees and their dependents. It is also referred to as a group plan. Your employer will typically share the cost of the premium with you.  Health insurance provides coverage for medical or surgical expenses (depending on the plan type) resulting from illness or injury. The insurance will either pay the care provider directly or reimburse the insured for costs incurred.")]
        Medical = 0,

        /// <summary>
        /// The Category labels and enum names do not line up one to one, so display code should
        /// take the label from the attribute and not from ToString.
        /// </summary>
        [Description("Employer-sponsored Dental Insurance is a dental policy selected and purchased by your employer and offered to eligible employees and their dependents. It is also referred to as a group plan. Your employer will typically share the cost of the premium with you.  Dental insurance provides coverage for dental care and treatment for dental disease or tooth damage (depending on the plan type). The insurance will either pay the care provider directly or reimburse the insured for costs incurred.")]
        [Category("Dental")]
        Dental = 1,

        /// <summary>
        /// The Description text is plain prose with no markup, so any line breaks or emphasis in
        /// the UI must be added by the code that shows it.
        /// </summary>
        [Description("Employer-sponsored Vision Insurance is a vision policy selected and purchased by your employer and offered to eligible employees and their dependents. It is also referred to as a group plan. Your employer will typically share the cost of the premium with you.  Vision insurance provides coverage for routine preventive eye care such as eye exams and prescription eyewear such as eyeglasses and contact lenses (depending on the plan type). Some vision plans also offer discounts on elective vision correction surgery such as LASIK and PRK. The insurance will either pay the care provider directly or reimburse the insured for costs incurred.")]
        [Category("Vision")]
        Vision = 2,

        /// <summary>
        /// Here the member name CommuterBenefits maps to the shorter label "Commuter", one case
        /// where name and label differ.
        /// </summary>
        [Description("Commuter Benefits are employer-provided voluntary benefit programs that are tax-free (meaning that they are excluded from gross income in calculating federal income tax, to a certain limit) and are also known as fringe benefits. Qualified transportation benefits allow employees to reduce their monthly commuting expenses for transit, vanpooling, bicycling, and work-related parking costs.")]
        [Category("Commuter")]
        CommuterBenefits = 3,

        /// <summary>
        /// The labels for the two disability members contain spaces and parentheses. They cannot be
        /// fed back to Enum.Parse; converting a label to a member needs a lookup over the Category
        /// attributes.
        /// </summary>
        [Description("Employer-sponsored Short-Term Disability Insurance is a policy selected and purchased by your employer and offered to eligible employees and their dependents. It is also referred to as a group plan. Short-term disability insurance pays employees a percentage of their salary if they become temporarily disabled (due to sickness or injury unrelated to their job) and cannot return to work for a short period of time.")]
        [Category("Disability (Short Term)")]
        DisabilityShortTerm = 4,

        /// <summary>
        /// The long-term member is value 5, right after short-term at 4. The two share the
        /// "Disability" prefix in their labels, so matching on that word alone finds both.
        /// </summary>
        [Description("Employer-sponsored Long-Term Disability Insurance is a policy selected and purchased by your employer and offered to eligible employees and their dependents. It is also referred to as a group plan. Long-term disability insurance protects employees against loss of income if they become disabled (due to illness, injury, or accident) and cannot return to work for an extended period of time.")]
        [Category("Disability (Long Term)")]
        DisabilityLongTerm = 5,

        [Description("Group Term Life Insurance is an insurance policy issued by an insurance company to the employer, who then offers coverage as a benefit to employees. Group term life insurance pays out a death benefit to your designated beneficiary if you pass away while the policy is in effect. Group term life insurance covers you and your co-workers. The policy covers you for as long as you are employed by the company.")]
        [Category("Group Term Life")]
        GroupTermLife = 6,

        [Description("Voluntary Life Insurance is an optional life insurance benefit plan offered by employers to employees. The employee pays the monthly premium to the insurance company offering the policy. In exchange, the employee's beneficiaries will receive a death benefit should the employee die while the policy is in effect. Due to the employer's sponsorship of the policy, the premiums are generally lower than what employees would find for a similar policy if they purchased it privately in the retail market.")]
        [Category("Voluntary Life")]
        VoluntaryLife = 7,

        /// <summary>
        /// The Description text contains a typographic apostrophe, and other members use en dashes.
        /// Whatever stores or shows these strings must handle non-ASCII characters.
        /// </summary>
        [Description("A Health Savings Account (HSA) is a tax-advantaged savings account created for people enrolled in high-deductible health plans (HDHPs). Money contributions to the account (by the employee or employer) can be used to pay for qualified medical expenses not covered by HDHPs, such as deductibles, copayments, coinsurance, etc.  The funds contributed to an HSA are not subject to income tax at the time of deposit, but contribution amounts are limited each year by the IRS. You can also hold on to the account when you’re no longer working for your current employer and use it tax-free for medical expenses at a different job or during retirement.")]
        [Category("HSA")]
        HealthSavingsAccount = 8,

        /// <summary>
        /// The Health FSA and Dependent Care FSA labels both contain "FSA", so a search on that
        /// substring returns both members.
        /// </summary>
        [Description("A Flexible Spending Account (FSA), also called Flexible Spending Arrangement, is a special tax-advantaged account arranged through a group or an employer. A Health Care FSA can be used to pay for qualified out-of-pocket medical expenses with tax-free dollars. Pre-tax contributions (by the employee or employer) can be made directly from your paycheck, and funds used for qualified medical expenses – up to a yearly limit set by the IRS – are not taxed. This means you'll save an amount equal to the taxes you would have paid on the money you set aside.")]
        [Category("Health FSA")]
        HealthCareFSA = 9,

        /// <summary>
        /// DependentCareFSA, at 10, is the highest value. Code that loops over the range 0 to 10 or
        /// uses a fixed count must change if members are added.
        /// </summary>
        [Description("A Flexible Spending Account(FSA), also called Flexible Spending Arrangement, is a special tax - advantaged account arranged through a group or an employer.A Dependent Care FSA can be used to pay for eligible dependent care services such as preschool, summer day camp, before or after school programs, and child or adult daycare, with tax - free dollars.Pre - tax contributions(by the employee or employer) can be made directly from your paycheck, and funds used for qualified medical expenses – up to a yearly limit set by the IRS – are not taxed.This means you'll save an amount equal to the taxes you would have paid on the money you set aside.")]
        [Category("Dependent Care FSA")]
        DependentCareFSA = 10,
    }
}
